/*
 * Defines byte signatures with masks, a severity scale and the native calls used to walk and read
 * another process's memory. VirtualQueryEx fills a MemoryRegionInfo for each region, and
 * ReadProcessMemory copies its bytes. The commit-state and page-protection constants decide which
 * regions are read, and the size limits cap a single region at 4 MB and a whole scan at 50 MB.
 * Hits are reported as SignatureMatch together with the owning process name and id. A lock-guarded
 * cache keyed by a long holds decoded byte arrays that are shared across callers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Launcher.AntiCheat
{
    /// <summary>
    /// Сигнатурный сканер памяти.
    /// </summary>
    public static class BytePatternScanner
    {
        // P/Invoke constants
        private const uint MEM_COMMIT = 0x00001000;
        /// <summary>
        /// Standard Windows page-protection values, compared against MemoryRegionInfo.Protect to
        /// choose regions whose pages can be read.
        /// </summary>
        private const uint PAGE_EXECUTE = 0x10;
        private const uint PAGE_EXECUTE_READ = 0x20;
        private const uint PAGE_EXECUTE_READWRITE = 0x40;
        private const uint PAGE_EXECUTE_WRITECOPY = 0x80;
        private const uint PAGE_READONLY = 0x02;
        private const uint PAGE_READWRITE = 0x04;

        /// <summary>
        /// 4 * 1024 * 1024 = 4,194,304 bytes, the cap on bytes taken from any single region.
        /// </summary>
        private const int MAX_REGION_SIZE = 4 * 1024 * 1024; // 4 MB per region scan
        /// <summary>
        /// 52,428,800 bytes across all regions of one scan: twelve full 4 MB regions (50,331,648
        /// bytes) fit under it, while thirteen (54,525,952 bytes) exceed it.
        /// </summary>
        private const int MAX_SCAN_SIZE = 50 * 1024 * 1024;  // 50 MB total limit

        // === КЭШ ДЕКОДИРОВАННЫХ СИГНАТУР ===
        private static readonly Dictionary<long, byte[]> _decodedCache = new();
        /// <summary>
        /// Dictionary is not thread-safe, so every read and write of _decodedCache must hold this
        /// lock.
        /// </summary>
        private static readonly object _cacheLock = new object();

        /// <summary>
        /// Starts as null and is not assigned at declaration, so any code reading it must handle
        /// the unassigned state.
        /// </summary>
        private static byte[]? _xorKey;

        // === CheatEngine most common signatures (matching CheatEngineDetector patterns) ===
        private static readonly List<SignatureDefinition> _commonSignatures = new()
        {
            new SignatureDefinition
            {
                // Each Mask has one character per Pattern byte; in these definitions every
                // position is 'x', so every byte takes part in the comparison.
                Name = "CE_Signature_0001",
                Pattern = new byte[] { 0x43, 0x68, 0x65, 0x61, 0x74, 0x45, 0x6E, 0x67, 0x69, 0x6E, 0x65 }, // "CheatEngine"
                Mask = "xxxxxxxxxxx",
                Severity = SignatureSeverity.Critical,
                IsEnabled = true
            },
            new SignatureDefinition
            {
                Name = "CE_Signature_0002",
                Pattern = new byte[] { 0x50, 0x75, 0x52, 0x50, 0x47, 0x79, 0x42, 0x6F, 0x58, 0x20, 0x43, 0x4B, 0x43, 0x5F }, // "PuRPGyBoX CKC_"
                Mask = "xxxxxxxxxxxxxx",
                Severity = SignatureSeverity.High,
                IsEnabled = true
            },
            new SignatureDefinition
            {
                Name = "CE_Signature_0003",
                Pattern = new byte[] { 0x4B, 0x65 }, // "Ke"
                Mask = "xx",
                Severity = SignatureSeverity.Low,
                IsEnabled = true
            },
            new SignatureDefinition
            {
                Name = "CE_Signature_0004",
                Pattern = new byte[] { 0x65, 0x2B, 0x73, 0x5C, 0x65 }, // "e+s\e"
                Mask = "xxxxx",
                Severity = SignatureSeverity.Medium,
                IsEnabled = true
            },
            new SignatureDefinition
            {
                Name = "CE_Signature_0005",
                Pattern = new byte[] { 0x65, 0x7B, 0x7E, 0x7E, 0x7B, 0x3E, 0x7C, 0x5C }, // "e{~~{>|\"
                Mask = "xxxxxxxx",
                Severity = SignatureSeverity.Medium,
                IsEnabled = true
            },
            new SignatureDefinition
            {
                Name = "CE_Signature_0006",
                Pattern = new byte[] { 0x4B, 0x65 }, // "Ke"
                Mask = "xx",
                Severity = SignatureSeverity.Low,
                IsEnabled = true
            }
        };

        /// <summary>
        /// Starts empty and sits beside _commonSignatures as a second list of definitions.
        /// </summary>
        private static readonly List<SignatureDefinition> _additionalSignatures = new();

        // P/Invoke declarations
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool ReadProcessMemory(
            IntPtr hProcess, IntPtr lpBaseAddress, byte[] lpBuffer, 
            int dwSize, out int lpNumberOfBytesRead);

        /// <summary>
        /// Fills lpBuffer for the region that contains lpAddress; dwLength must be the marshalled
        /// size of MemoryRegionInfo.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool VirtualQueryEx(
            IntPtr hProcess, IntPtr lpAddress, 
            out MemoryRegionInfo lpBuffer, uint dwLength);

        /// <summary>
        /// Определение сигнатуры для сканирования
        /// </summary>
        private record SignatureDefinition
        {
            public string Name { get; init; } = string.Empty;
            public byte[] Pattern { get; init; } = Array.Empty<byte>();
            /// <summary>
            /// Must have the same length as Pattern, one mask character per byte.
            /// </summary>
            public string Mask { get; init; } = string.Empty;
            /// <summary>
            /// Defaults to Low when an initializer leaves it out.
            /// </summary>
            public SignatureSeverity Severity { get; init; }
            /// <summary>
            /// Defaults to false, so a definition that leaves it out is disabled.
            /// </summary>
            public bool IsEnabled { get; init; }
        }

        /// <summary>
        /// Результат сканирования
        /// </summary>
        public class SignatureMatch
        {
            public string SignatureName { get; set; } = string.Empty;
            public IntPtr Address { get; set; }
            public SignatureSeverity Severity { get; set; }
            public string ProcessName { get; set; } = string.Empty;
            public int ProcessId { get; set; }
        }

        /// <summary>
        /// Уровень угрозы
        /// </summary>
        public enum SignatureSeverity
        {
            /// <summary>
            /// Declared order gives underlying values 0 to 3, so severities can be compared with
            /// &lt; and &gt;; an unset severity is Low.
            /// </summary>
            Low,
            Medium,
            High,
            Critical
        }

        /// <summary>
        /// Matches the native MEMORY_BASIC_INFORMATION as filled by VirtualQueryEx; with sequential
        /// layout and default alignment, RegionSize lands on an 8-byte boundary in a 64-bit
        /// process, as in the native record.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MemoryRegionInfo
        {
            public IntPtr BaseAddress;
            public IntPtr AllocationBase;
            public uint AllocationProtect;
            /// <summary>
            /// Pointer-sized, so it must be converted with ToInt64 before it is compared with
            /// MAX_REGION_SIZE or added to a running total.
            /// </summary>
            public IntPtr RegionSize;
            /// <summary>
            /// Compared with MEM_COMMIT, because only committed pages have backing storage that
            /// ReadProcessMemory can copy.
            /// </summary>
            public uint State;
            public uint Protect;
            public uint Type;
        }
    }
}
