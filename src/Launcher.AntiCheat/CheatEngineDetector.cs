/*
 * Holds lookup lists for one tool family, namely process names, named mutexes, window title and
 * class fragments, registry key names and driver file names. It also declares the user32 and
 * kernel32 calls used to enumerate top-level windows and probe mutexes. Window checks go through
 * EnumWindows with a WindowEnumProc callback, which reads the title, class and owning process id
 * of each handle. Mutex checks open a mutex by name with SYNCHRONIZE access and close any handle
 * that comes back.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Launcher.AntiCheat
{
    /// <summary>
    /// Детектор Cheat Engine по процессам, мьютексам, окнам, реестру и драйверам
    /// </summary>
    public static class CheatEngineDetector
    {
        /// <summary>
        /// Entries mix forms, with some ending in ".exe" and some bare or containing a space;
        /// Process.ProcessName never includes the extension, so only the bare forms can match it
        /// directly.
        /// </summary>
        private static string[] _processNames =
        {
            "cheatengine.x86_64.exe", "cheatengine-i386.exe", "cheatengine.exe",
            "cheatengine-x86_64.exe", "cheat engine", "cheatengine"
        };

        private static string[] _mutexNames =
        {
            "CE_ProcessKiller_MutEx", "cheatengineIsRunningDontTouchAwwwRibcageLolTyVm",
            "EE93C1A5-80C0-4AD4-8C88-B5F15CB9EED4"
        };

        private static string[] _windowTitlePatterns = { "Cheat Engine", "WeMod" };

        /// <summary>
        /// Lowercase fragments, so comparisons against class names need to ignore case.
        /// </summary>
        private static string[] _windowClassPatterns =
        {
            "cheat engine", "speedhack", "wpe", "packet sniffer", "hack", "wemod"
        };

        private static string[] _registryKeys = { "cheatengine.org" };

        private static string[] _driverFilenames =
        {
            "CheatEngine63.sys", "kdmapper.sys", "masquerade_astrowings.sys",
            "kdmapperDrv.sys", "CE-i386.sys", "CE-x86_64.sys"
        };

        private static readonly byte[] _xorKey = { 0x00 };

        /// <summary>
        /// Smallest access right OpenMutex accepts; a non-zero handle only proves that a mutex with
        /// that name exists, and it must be released with CloseHandle.
        /// </summary>
        private const uint SYNCHRONIZE = 0x00100000;

        // P/Invoke для EnumWindows и поиска окон
        [DllImport("user32.dll")]
        private static extern bool EnumWindows(WindowEnumProc lpEnumFunc, IntPtr lParam);

        /// <summary>
        /// CharSet.Auto selects the wide-character GetWindowTextW; nMaxCount must leave room for
        /// the terminating null, so the buffer should be GetWindowTextLength + 1.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetWindowText(IntPtr hWnd, System.Text.StringBuilder lpString, int nMaxCount);

        [DllImport("user32.dll")]
        private static extern int GetWindowTextLength(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetClassName(IntPtr hWnd, System.Text.StringBuilder lpClassName, int nMaxCount);

        /// <summary>
        /// Returns the id of the thread that created the window and writes the owning process id to
        /// lpdwProcessId.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        // P/Invoke для мьютексов
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr OpenMutex(uint dwDesiredAccess, bool bInheritHandle, string lpName);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// The callback returns true to continue enumerating and false to stop; the delegate
        /// instance must stay referenced for the whole EnumWindows call.
        /// </summary>
        private delegate bool WindowEnumProc(IntPtr hWnd, IntPtr lParam);
    }
}
