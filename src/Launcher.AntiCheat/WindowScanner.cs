/*
 * Holds the user32 calls and the title list for finding open windows that belong to cheating,
 * debugging or analysis tools. EnumWindows calls the callback once per top-level window. From each
 * handle, the visibility, title, class name and owning process ID can be read, and the title
 * compared against CheatWindowTitles.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
namespace Launcher.AntiCheat
{
public static class WindowScanner
{
    #region Native Methods
    [DllImport("user32.dll")]
    private static extern bool EnumWindows(EnumWindowsCallback lpEnumFunc, IntPtr lParam);
    
    [DllImport("user32.dll")]
    private static extern bool IsWindowVisible(IntPtr hWnd);

    /// <summary>
    /// nMaxCount includes the terminating null, but GetWindowTextLength returns the length without
    /// it, so a buffer sized from that length needs one extra character or the last one is cut off.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);
    
    [DllImport("user32.dll")]
    private static extern int GetWindowTextLength(IntPtr hWnd);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

    /// <summary>
    /// Returns the creating thread ID and writes the owning process ID to the out parameter, which
    /// links a window back to its process.
    /// </summary>
    [DllImport("user32.dll")]
    private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);
    
    /// <summary>
    /// Returning true continues the enumeration and false stops it.
    /// </summary>
    private delegate bool EnumWindowsCallback(IntPtr hWnd, IntPtr lParam);
    #endregion

    #region Detection Logic
    /// <summary>
    /// Mixed-case entries, some repeated, range from full tool titles to single common words, so
    /// the way they are compared (exact or substring, with or without case) decides how many
    /// windows match.
    /// </summary>
    private static readonly string[] CheatWindowTitles = new[]
    {
        // Cheat engines
        "Cheat Engine", "CheatEngine", "x64dbg", "x32dbg", "OllyDbg", "IDA -", 
        "IDA Pro", "IDA Free", "IDA 7", "Ghidra", "Wireshark", "Scylla",
        "ImportREC", "PE Explorer", "HxD", "HxD Hex Editor",
        
        // Debuggers
        "Debugger", "x64 Debugger", "OllyDbg", "VsDbg", "WinDbg", "WinDbg x64", 
        "Immunity Debugger", "DbgView", "DbgView.exe", "Process Debugger",
        
        // Analysis tools
        "Process Hacker", "ProcessHacker", "System Informer", "Process Explorer",
        "Process Monitor", "ProcMon", "TCPView", "AutoRuns", "Autoruns",
        
        // Trainers/Cheat menus
        "Trainer", "Cheat", "Hack", "Trainer Menu", "Cheat Menu", "Hack Menu",
        
        // Modifiers/Cheat Tables
        "MemoryEditor", "Memory Editor", "MemoryEdit", "MemoryWatcher",
        "ArtMoney", "Game Hack System", "Smart Game Master", "Game Wizard",
        "FearlessRevolution", "FAGE", "FreezeGame", "MGWInjector",
        
        // Speedhack
        "SpeedHack", "Speed Hack", "TimerOverride", "Timer Override",
        
        // Memory scanners
        "Scanmem", "Scan Mem", "ScanMem", "CheatTurtle", "MemoryScanner",
        
        // Process inspection
        "Process Hacker", "System Informer", "Process Monitor", "Task Manager",
        "Registry Editor", "Services", "Trends", "Atlas",
        
        // Common cheat tools
        "AimHub", "EasyLua", "Openmem", "OpenMemory", "WallHack", "WallHacker",
        "Client Injector", "Client Memory Acquirer",
        
        // Radio 181 / B-Radio MMO Launcher
        "Radio 181", "B-Radio", "Port 81", "QuickMU",
        
        // WPE Pro
        "WPE", "Spy", "Low Level", "Spear", "Xecott", "Xecott V2", "Shield", "Pro Shield",
        
        // Winsock Locator / Winsock proxy / tampering tools
        "Winsock Locator", "WinsockLocator", "Winsock", "Winsock Proxy", "ProxyTrackers",
        "Winsock Hook", "Winsock Crasher", "Winsock Editor", "Winsock Walker",
        
        // Injectors
        "Injector", "DLL Injector", "Remote DLL Injector", "Xagt", "Zettaton"
    };

    private static readonly string[] CheatWindowClasses;
    #endregion
}
}
