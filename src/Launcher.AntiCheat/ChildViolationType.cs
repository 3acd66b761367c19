/*
 * Kinds of violation that ChildProcessProtection reports through ChildViolationEventArgs. No line
 * of this project names a member, so it has none.
 */
namespace Launcher.AntiCheat
{
    public enum ChildViolationType
    {
    }
}
