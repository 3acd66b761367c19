/*
 * Kinds of reported violation; values follow declaration order from zero, so Unknown is 11 and the
 * packet, network, WPE and launcher members come after it. Reordering or inserting members changes
 * the numbers of those below.
 */
namespace Launcher.AntiCheat
{
    public enum ViolationType
    {
        CheatEngineDetected,
        DebuggerDetected,
        MemoryModification,
        DLLInjection,
        SuspiciousProcess,
        AutoClickerDetected,
        FileModification,
        SpeedHack,
        SpooferDetected,
        HWIDMismatch,
        VMDetected,
        Unknown,
        // Packet editors & network sniffers
        PacketEditorDetected,
        NetworkSnifferDetected,
        // WPE Pro and game debugger detection
        WpeHookDetected,       // WPE Pro kernel/user mode detection
        WpeDllDetected,        // WPE DLL or unauthorized DLL detected
        WpeWindowClassDetected,// WPE Pro or debugger window class detected
        // Launcher-specific
        LauncherDebuggerAttached,
        LauncherDebuggerWindow,
        LauncherSuspiciousParent,
        LauncherDllInjected,
        LauncherApiHooked,
        LauncherTimingAnomaly,
        LauncherFilesModified
    }
}
