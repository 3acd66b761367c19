/*
 * Collects the reference data for detecting the WPE family and related tools: byte signatures to
 * look for in memory, DLL and executable names, window title patterns and process names. A
 * five-second cooldown, a cached last result and a lock hold the state for throttling repeated
 * scans.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
namespace Launcher.AntiCheat
{
public static class WpeDetector
{
    #region Constants & Signatures
    private const uint PROCESS_VM_READ = 0x0010;
    private const uint PROCESS_QUERY_INFORMATION = 0x0400;
    /// <summary>
    /// Each signature is a raw byte sequence, compared as bytes rather than text; their lengths run
    /// from 8 to 22 bytes.
    /// </summary>
    private static readonly byte[] ETERNAL_CORE_IMAGE_SIG = new byte[] { 0x50, 0x72, 0x6F, 0x58, 0x69, 0x6C, 0x68, 0x65 }; // "ProXilhe"
    private static readonly byte[] BURN_INTERPRETER_IMAGE_SIG = new byte[] { 0x42, 0x75, 0x72, 0x6E, 0x49, 0x6E, 0x74, 0x65, 0x72, 0x70, 0x61, 0x74, 0x6F, 0x72 }; // "BurnInterpator" — 14 bytes
    private static readonly byte[] APISIGN_DLL_SIG = new byte[] { 0x55, 0x72, 0x66, 0x53, 0x65, 0x63, 0x75, 0x72, 0x69, 0x74, 0x79, 0x4D, 0x6F, 0x64, 0x75, 0x6C, 0x65, 0x2E };
    private static readonly byte[] WPE_KERNEL_SIG_1 = new byte[] { 0x57, 0x50, 0x45, 0x5F, 0x50, 0x72, 0x6F, 0x5F, 0x4B, 0x65, 0x72, 0x6E, 0x65, 0x6C }; // "WPE_Pro_Kernel"
    private static readonly byte[] WPE_KERNEL_SIG_2 = new byte[] { 0x4D, 0x65, 0x73, 0x73, 0x61, 0x67, 0x65, 0x48, 0x61, 0x6E, 0x64, 0x6C, 0x65, 0x72, 0x44, 0x65, 0x74, 0x65, 0x63, 0x74, 0x65, 0x64 }; // "MessageHandlerDetected"

    // Known WPE DLL names
    private static readonly string[] WPE_DLL_NAMES = new[]
    {
        // WPE Pro variants
        "WPE.DLL", "WPE2.DLL", "WPEPRO.DLL", "XecottPro.dll", "WSProKrn.dll",
        "Xecs_WPE.dll", "ProKrn.dll", "LowLevelWPE.dll", "WPE_Kernel.dll",
        "Hooker.dll", "XecottHook.r2.dll", "WPEHook.dll",
        
        // Burn Interpreter variants
        "Burninterpreter.exe", "BI.exe", "BurnInterpreter.dll", "BIHooker.dll",
        
        // Eternal Core variants
        "EternalCore.exe", "EC.exe", "EternalCore.dll",
        
        // APISign / Security Module
        "APISign.dll", "SecurityModule.dll", "WSockHook.dll",
        
        // MapleStory-specific hooks
        "MSWPE.dll", "MapleWPE.dll", "WPEMS.dll",
        
        // Common injection targets for WPE
        "kernel32.dll!*", // Check export table for hooked functions
        
        // Additional detection
        "WpeSpy.exe", "WpeHook.dll", "WindowSpy.exe"
    };

    // WPE Pro window titles and class names to watch for
    private static readonly string[] WPE_WINDOW_PATTERNS = new[]
    {
        "WPE Pro", "WPE2", "Spy", "Low Level WPE", "Burn Interpreter",
        "Eternal Core", "WPE-Pro", "Xecott", "Xecott V2", "Port 81", "Port81",
        "Radio 181", "B-Radio", "BRadio", "B-Radio Launcher", "Spear", "Shield", 
        "Pro Shield", "QuickMU", "Winsock Locator", "WinsockLocator",
        "Winsock Proxy", "ProxyTrackers", "Winsock Hook", "Winsock Crasher",
        "Winsock Editor", "Winsock Walker", "BIP Editor", "WinspyX",
        "Packet Editor", "WPE Pro Stopper"
    };

    // Process names that might indicate WPE running alongside the game
    private static readonly string[] WPE_PROCESS_NAMES = new[]
    {
        "WPE.exe", "WPE2.exe", "WPEPRO.exe", "XECOTT.exe", "XecottV2.exe", "WSProKrn.exe",
        "Xecs_WPE.exe", "EternalCore.exe", "BurnInterpreter.exe", "SpyNet.exe",
        "StopperWPE.exe", "WPE_Pro_Stopper.exe", "PacketTap.exe", "AutoIt.exe",
        "Burninterpreter.exe", "BI.exe", "PortableWPE.exe",
        "Winsock Locator.exe", "BIPEditor.exe", "WinspyX.exe", "Radio 181.exe",
        "Radio181.exe", "B-Radio.exe", "BRadio.exe"
    };

    private static readonly string[] WPE_WINDOW_CLASSES;
    private static readonly string[] WPE_DRIVER_NAMES;
    private static readonly string[] WPE_HOOKED_APIS;
    #endregion

    #region Native Methods

    /// <summary>
    /// CharSet.Ansi matches the single-byte export names, and SetLastError lets
    /// Marshal.GetLastWin32Error report why a lookup returned zero.
    /// </summary>
    [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
    private static extern IntPtr GetProcAddress(IntPtr hModule, string procName);
    #endregion

    #region Detection Logic
    /// <summary>
    /// Outcome of the last scan, held for reuse within the cooldown.
    /// </summary>
    private static WpeScanResult _lastScanResult = default;
    /// <summary>
    /// Starting at DateTime.MinValue makes the time elapsed since the last scan enormous, so the
    /// first check always finds the cooldown over.
    /// </summary>
    private static DateTime _lastScanTime = DateTime.MinValue;
    private static readonly TimeSpan SCAN_COOLDOWN = TimeSpan.FromSeconds(5);
    /// <summary>
    /// Lock object for reading and updating the cached result and its time together, so the two
    /// change as a pair.
    /// </summary>
    private static readonly object _scanLock = new object();
    #endregion
}
}
