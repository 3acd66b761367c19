/*
 * Part of a class that keeps baseline hashes and monitored memory ranges for a process; this part
 * supplies the native calls, PE header layouts and protection constants that runtime CRC checks
 * rely on. VirtualQuery reports a region's protection and ReadProcessMemory reads its bytes, while
 * the packed header structs mirror the PE layout byte for byte.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Net.Http.Json;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Principal;
using Microsoft.Win32;
using Newtonsoft.Json;
namespace Launcher.AntiCheat
{
public partial class IntegrityChecker : IDisposable
{
    #region Native Methods

    [DllImport("kernel32.dll")]
    private static extern IntPtr GetModuleHandle(string lpModuleName);

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool VirtualQuery(IntPtr lpAddress, out MemoryBasicInformation lpBuffer, uint dwLength);

    [DllImport("kernel32.dll")]
    private static extern bool ReadProcessMemory(IntPtr hProcess, IntPtr lpBaseAddress,
        byte[] lpBuffer, int nSize, out int lpNumberOfBytesRead);

    [DllImport("kernel32.dll")]
    private static extern IntPtr GetCurrentProcess();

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

    #region PE header structs for runtime CRC verification

    /// <summary>
    /// With Pack = 1 the struct is exactly 64 bytes: the magic at offset 0, 29 reserved words
    /// filling offsets 2 to 59, and the NT header offset at 60, matching the DOS header layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private struct ImageDosHeader
    {
        public ushort e_magic;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 29)]
        public ushort[] ReservedWords;
        public int NtHeaderOffset; // Offset to NT headers
    }

    /// <summary>
    /// Twenty bytes, the file header that follows the four-byte PE signature; NumberOfSections and
    /// SizeOfOptionalHeader locate the section table.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private struct ImageFileHeader
    {
        public ushort Machine;
        public ushort NumberOfSections;
        public uint TimeDateStamp;
        public uint PointerToSymbolTable;
        public uint NumberOfSymbols;
        public ushort SizeOfOptionalHeader;
        public ushort Characteristics;
    }

    /// <summary>
    /// Forty bytes per entry; VirtualAddress is relative to the module base, and Characteristics
    /// carries the IMAGE_SCN flags below.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private struct SectionHeader
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] SectionName;
        public uint VirtualSize;
        public uint VirtualAddress;
        public uint SizeOfRawData;
        public uint PointerToRawData;
        public uint PointerToRelocations;
        public uint PointerToLinenumbers;
        public ushort NumberOfRelocations;
        public ushort NumberOfLinenumbers;
        public uint Characteristics;
    }

    const uint MEM_COMMIT = 0x1000;
    /// <summary>
    /// The four page protections that allow execution; a committed region carrying any of them can
    /// run code.
    /// </summary>
    const uint PAGE_EXECUTE = 0x10;
    const uint PAGE_EXECUTE_READ = 0x20;
    const uint PAGE_EXECUTE_READWRITE = 0x40;
    const uint PAGE_EXECUTE_WRITECOPY = 0x80;
    /// <summary>
    /// Section flags: execute marks code that may run and write marks contents that may change, so
    /// a section with both is writable code.
    /// </summary>
    const uint IMAGE_SCN_MEM_EXECUTE = 0x20000000;
    const uint IMAGE_SCN_MEM_WRITE = 0x80000000;

    #endregion

    #endregion

    /// <summary>
    /// Keyed by string, each entry holds a hash kept as the reference for later comparisons.
    /// </summary>
    private readonly Dictionary<string, byte[]> _baselineHashes;
    /// <summary>
    /// Start address and byte length of each named range.
    /// </summary>
    private readonly Dictionary<string, (IntPtr Address, int Size)> _monitoredRegions;
    private readonly Process _process;
    private readonly string _gamePath;
    private bool _isMonitoring;

    /// <summary>
    /// Stops monitoring; the watched process is not closed.
    /// </summary>
    public void Dispose()
    {
        _isMonitoring = false;
    }
}
}
