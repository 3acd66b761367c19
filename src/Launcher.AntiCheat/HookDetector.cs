/*
 * Declares the native calls for looking for API hooks in this process. GetModuleHandle and
 * GetProcAddress locate an exported function, and VirtualQuery reports the memory region an
 * address lies in. The psapi calls list every loaded module with its file path, base and image
 * size, so an address can be checked against module bounds.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;


namespace Launcher.AntiCheat
{
/// <summary>
/// Detects API hooks and detours on critical game-related functions.
/// </summary>
public static class HookDetector
{
    #region Native Methods
    
    [DllImport("kernel32.dll")]
    private static extern IntPtr GetModuleHandle(string lpModuleName);
    
    [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
    private static extern IntPtr GetProcAddress(IntPtr hModule, string lpProcName);
    
    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool VirtualQuery(IntPtr lpAddress, out MemoryBasicInformation lpBuffer, uint dwLength);
    
    [StructLayout(LayoutKind.Sequential)]
    private struct MemoryBasicInformation
    {
        public IntPtr BaseAddress;
        public IntPtr AllocationBase;
        public uint AllocationProtect;
        public IntPtr RegionSize;
        public uint State;
        public uint Protect;
        public uint Type;
    }
    
    // Module enumeration
    [DllImport("psapi.dll", SetLastError = true)]
    private static extern bool EnumProcessModulesEx(IntPtr hProcess, [Out] IntPtr[] lphModule, uint cb, out uint lpcbNeeded, uint dwFilterFlag);

    /// <summary>
    /// nSize and the return value count characters, not bytes; CharSet.Auto selects the
    /// wide-character version on Windows.
    /// </summary>
    [DllImport("psapi.dll", CharSet = CharSet.Auto)]
    private static extern uint GetModuleFileNameEx(IntPtr hProcess, IntPtr hModule, [Out] char[] lpFilename, uint nSize);

    [DllImport("psapi.dll")]
    private static extern bool GetModuleInformation(IntPtr hProcess, IntPtr hModule, out ModuleInformation lpmodinfo, uint cb);

    [DllImport("kernel32.dll")]
    private static extern IntPtr GetCurrentProcess();

    /// <summary>
    /// Value 3 asks EnumProcessModulesEx for both 32-bit and 64-bit modules.
    /// </summary>
    private const uint LIST_MODULES_ALL = 3;

    /// <summary>
    /// BaseOfDll plus SizeOfImage gives the end of a module's image, the range in which that
    /// module's code addresses lie.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct ModuleInformation
    {
        public IntPtr BaseOfDll;
        public uint SizeOfImage;
        public IntPtr EntryPointAddress;
    }
    #endregion
}
}
