/*
 * Carries one violation from ChildProcessProtection, with its type, details, time and process id;
 * the properties are init-only, so handlers cannot change them.
 */
using System;

namespace Launcher.AntiCheat
{
    /// <summary>
    /// Событие нарушения ChildProcessProtection
    /// </summary>
    public class ChildViolationEventArgs : EventArgs
    {
        public ChildViolationType Type { get; init; }
        public string Details { get; init; } = string.Empty;
        public DateTime Timestamp { get; init; }
        public int ProcessId { get; init; }
    }
}
