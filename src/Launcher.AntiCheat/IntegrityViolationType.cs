/*
 * Lists the kinds of integrity failure; members have no explicit values, so they number from zero
 * in declaration order, and inserting one renumbers those after it.
 */
namespace Launcher.AntiCheat
{
    public enum IntegrityViolationType
    {
        DebuggerAttached,
        DebuggerWindowFound,
        SuspiciousParentProcess,
        DllInjection,
        CriticalApiHooked,
        TimingAnomaly,
        FileModified,
        MemoryTampered,
        KernelDriverDetected,
        HypervisorDetected,
        RuntimeCrcMismatch,
        SuspiciousVadRegion, // VAD: private executable non-module region (manual mapping)
        DebuggerAttachedPostStart // Detected debugger AFTER the game was launched
    }
}
