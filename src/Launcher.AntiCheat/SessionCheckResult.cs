/*
 * Outcomes of checking a session file: none found, a stale, corrupt or expired one cleared, a live
 * one, or a file that could not be read.
 */
namespace Launcher.AntiCheat
{
    public enum SessionCheckResult
    {
        NoSession,        // No session file — safe to continue (first launch)
        StaleSessionCleared, // Previous session detected and cleared (crash/unclean exit)
        CorruptedSessionCleared, // Corrupt session.json detected and cleared
        ExpiredSessionCleared,   // Session timestamp expired (replay attack attempt)
        ActiveSession,    // Valid, fresh session — currently running
        Error             // Could not read/access session file
    }
}
