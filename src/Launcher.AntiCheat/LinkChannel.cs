/*
 * Names a link channel; None is zero, so it is the default value.
 */
namespace Launcher.AntiCheat
{
    public enum LinkChannel
    {
        None = 0,
        MMF = 1,
        Pipe = 2,
    }
}
