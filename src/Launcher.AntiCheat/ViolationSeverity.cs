/*
 * Ranks violations from 1 to 4; no member is zero.
 */
namespace Launcher.AntiCheat
{
    public enum ViolationSeverity
    {
        Low = 1,
        Medium = 2,
        High = 3,
        Critical = 4
    }
}
