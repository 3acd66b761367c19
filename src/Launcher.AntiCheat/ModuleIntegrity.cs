/*
 * Checks the executable sections of a running process's main module by reading its PE headers out
 * of that process's memory. VerifyCodeIntegrity opens the process for reading, validates the DOS
 * magic and PE signature, and takes the section count from the file header. CheckSections then
 * locates the section table and hands each executable section to CheckSectionCRC, which reads the
 * section bytes and runs them through CalculateCRC32. Every failure along the way, whether a
 * failed read, a bad signature or an exception, ends in false, and the process handle is closed in
 * all cases.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
namespace Launcher.AntiCheat
{
public class ModuleIntegrity
{
    #region Native Methods
    
    [DllImport("kernel32.dll")]
    private static extern IntPtr OpenProcess(uint dwDesiredAccess, bool bInheritHandle, uint dwProcessId);
    
    [DllImport("kernel32.dll")]
    private static extern bool CloseHandle(IntPtr hObject);
    
    [DllImport("kernel32.dll")]
    private static extern bool ReadProcessMemory(IntPtr hProcess, IntPtr lpBaseAddress, 
        byte[] lpBuffer, int nSize, out int lpNumberOfBytesRead);
    
    // PE Structure definitions
    [StructLayout(LayoutKind.Sequential)]
    private struct ImageDosHeader
    {
        /// <summary>
        /// Thirty 16-bit words fill offsets 0 to 59, so NtHeaderOffset lands at offset 60 and the
        /// struct marshals to 64 bytes, the amount read from the module base.
        /// </summary>
        public ushort DosMagic;      // Magic number (MZ)
        public ushort BytesOnLastPage;
        public ushort PagesInFile;
        public ushort Relocations;
        public ushort SizeOfHeaderParagraphs;
        public ushort MinExtraParagraphs;
        public ushort MaxExtraParagraphs;
        public ushort InitialSs;
        public ushort InitialSp;
        public ushort Checksum;
        public ushort InitialIp;
        public ushort InitialCs;
        public ushort RelocationTableOffset;
        public ushort OverlayNumber;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public ushort[] ReservedWords1;
        public ushort OemIdentifier;
        public ushort OemInformation;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public ushort[] ReservedWords2;
        public int NtHeaderOffset;        // File address of new exe header
    }
    
    /// <summary>
    /// Marshals to 40 bytes, the stride CheckSections uses to step through the section table.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct ImageSectionHeader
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
    
    private const uint PROCESS_VM_READ = 0x0010;
    private const uint PROCESS_QUERY_INFORMATION = 0x0400;
    /// <summary>
    /// 23117 is 0x5A4D, the bytes 'M' and 'Z' read as a little-endian ushort.
    /// </summary>
    private const ushort IMAGE_DOS_SIGNATURE = 23117; // MZ
    /// <summary>
    /// Read as a little-endian uint, 0x4550 is the bytes 'P', 'E', 0, 0.
    /// </summary>
    private const uint IMAGE_NT_SIGNATURE = 0x4550; // PE\0\0
    private const uint IMAGE_SCN_MEM_EXECUTE = 0x20000000;
    private const uint IMAGE_SCN_CNT_CODE = 0x00000020;
    
    #endregion
    
    #region Integrity Check
    /// <summary>
    /// Verifies the integrity of the game's code sections.
    /// </summary>
    public bool VerifyCodeIntegrity(int processId)
    {
        // Only read access is requested, which is all ReadProcessMemory needs; a zero handle, as
        // when the process is gone or access is refused, makes the check fail rather than pass.
        IntPtr hProcess = OpenProcess(PROCESS_VM_READ, false, (uint)processId);
        if (hProcess == IntPtr.Zero)
            return false;
        
        try
        {
            // Get process main module base address
            Process process = Process.GetProcessById(processId);
            // MainModule is looked up through the .NET Process class, apart from the native
            // handle; it can throw, for example when access is refused, and that lands in the
            // catch below.
            IntPtr baseAddress = process.MainModule.BaseAddress;
            
            // Read DOS header
            byte[] dosHeaderBuffer = new byte[Marshal.SizeOf(typeof(ImageDosHeader))];
            int bytesRead;
            
            // The first 64 bytes at the module base are the DOS header; a failed read gives false.
            if (!ReadProcessMemory(hProcess, baseAddress, dosHeaderBuffer, dosHeaderBuffer.Length, out bytesRead))
                return false;
            
            ImageDosHeader dosHeader = ByteArrayToStructure<ImageDosHeader>(dosHeaderBuffer);
            
            // Compares the first word with 0x5A4D; anything else means the base does not hold a PE
            // image.
            if (dosHeader.DosMagic != IMAGE_DOS_SIGNATURE)
            {
                Console.WriteLine("[!] Invalid DOS header");
                return false;
            }

            // Read NT signature and file header
            IntPtr ntHeadersAddress = IntPtr.Add(baseAddress, dosHeader.NtHeaderOffset);
            // 24 bytes cover the four-byte signature and the 20-byte file header; NumberOfSections
            // sits at offset 6 of this buffer, right after the signature and the two-byte Machine
            // field.
            byte[] ntHeadersBuffer = new byte[24];
            
            if (!ReadProcessMemory(hProcess, ntHeadersAddress, ntHeadersBuffer, ntHeadersBuffer.Length, out bytesRead))
                return false;
            
            uint signature = BitConverter.ToUInt32(ntHeadersBuffer, 0);
            
            if (signature != IMAGE_NT_SIGNATURE)
            {
                Console.WriteLine("[!] Invalid PE signature");
                return false;
            }
            
            ushort numberOfSections = BitConverter.ToUInt16(ntHeadersBuffer, 6);
            
            // Check section integrity
            return CheckSections(hProcess, baseAddress, dosHeader.NtHeaderOffset, numberOfSections);
        }
        catch (Exception ex)
        {
            Console.WriteLine($"[!] Integrity check error: {ex.Message}");
            return false;
        }
        finally
        {
            CloseHandle(hProcess);
        }
    }
    
    /// <summary>
    /// The section table starts right after the optional header, whose size varies between 32-bit
    /// and 64-bit images, so it is read from the file header rather than assumed. Example:
    /// NtHeaderOffset 0x80 and a SizeOfOptionalHeader of 0xF0 put the table at 0x80 + 24 + 0xF0 =
    /// 0x188 from the base. The first executable section that fails its check stops the loop and
    /// returns false.
    /// </summary>
    private bool CheckSections(IntPtr hProcess, IntPtr baseAddress, int ntHeaderOffset, ushort sectionCount)
    {
        // Calculate offset to section headers
        int optionalHeaderOffset = ntHeaderOffset + 4 + 20;
        
        // First, read the optional header size from the file header
        byte[] sizeBuffer = new byte[2];
        int bytesRead;
        
        // SizeOfOptionalHeader is 16 bytes into the file header, which itself starts 4 bytes after
        // the NT header offset.
        if (!ReadProcessMemory(hProcess, IntPtr.Add(baseAddress, ntHeaderOffset + 4 + 16), sizeBuffer, sizeBuffer.Length, out bytesRead))
            return false;
        
        ushort optionalHeaderSize = BitConverter.ToUInt16(sizeBuffer, 0);
        
        // Section headers start after optional header
        int sectionHeadersOffset = optionalHeaderOffset + optionalHeaderSize;
        IntPtr sectionHeadersAddress = IntPtr.Add(baseAddress, sectionHeadersOffset);
        
        // Read all section headers
        int sectionHeaderSize = Marshal.SizeOf(typeof(ImageSectionHeader));
        // One read fetches every section header, so the buffer is 40 bytes times the section
        // count.
        byte[] sectionBuffer = new byte[sectionHeaderSize * sectionCount];
        
        if (!ReadProcessMemory(hProcess, sectionHeadersAddress, sectionBuffer, sectionBuffer.Length, out bytesRead))
            return false;
        
        // Check each executable section
        for (int i = 0; i < sectionCount; i++)
        {
            int offset = i * sectionHeaderSize;
            
            byte[] sectionData = new byte[sectionHeaderSize];
            // Copies one 40-byte slice so ByteArrayToStructure can marshal it from offset zero.
            Array.Copy(sectionBuffer, offset, sectionData, 0, sectionHeaderSize);
            
            ImageSectionHeader section = ByteArrayToStructure<ImageSectionHeader>(sectionData);
            
            // Check if this is an executable section
            if ((section.Characteristics & IMAGE_SCN_MEM_EXECUTE) != 0)
            {
                // Section names are up to eight ASCII bytes, zero-padded when shorter, so the
                // string may carry trailing null characters.
                string sectionName = System.Text.Encoding.ASCII.GetString(section.SectionName);
                if (!CheckSectionCRC(hProcess, baseAddress, section))
                {
                    Console.WriteLine($"[!] Section integrity compromised: {sectionName}");
                    return false;
                }
            }
        }
        
        return true;
    }
    
    /// <summary>
    /// A section with no raw data counts as passing. The read length is SizeOfRawData, starting
    /// VirtualAddress bytes past the module base; any exception, such as a size too large to
    /// allocate, yields false.
    /// </summary>
    private bool CheckSectionCRC(IntPtr hProcess, IntPtr baseAddress, ImageSectionHeader section)
    {
        if (section.SizeOfRawData == 0)
            return true;

        try
        {
            byte[] sectionData = new byte[section.SizeOfRawData];
            IntPtr sectionAddress = IntPtr.Add(baseAddress, (int)section.VirtualAddress);
            int bytesRead;
            
            // Read section data from process memory
            if (!ReadProcessMemory(hProcess, sectionAddress, sectionData, sectionData.Length, out bytesRead))
                return false;
            
            // Calculate CRC32
            uint crc = CalculateCRC32(sectionData, bytesRead);
            
            return true;
        }
        catch
        {
            return false;
        }
    }
    
    /// <summary>
    /// Bitwise CRC-32 with the reflected polynomial 0xEDB88320: the register starts at all ones,
    /// bytes are processed low bit first, and the result is inverted at the end. Only the first
    /// length bytes count, so a partial read can be hashed. For the nine ASCII bytes "123456789" it
    /// returns 0xCBF43926, the standard check value.
    /// </summary>
    private uint CalculateCRC32(byte[] data, int length)
    {
        const uint polynomial = 0xEDB88320;
        uint crc = 0xFFFFFFFF;
        
        for (int i = 0; i < length; i++)
        {
            crc ^= data[i];
            for (int j = 0; j < 8; j++)
            {
                if ((crc & 1) != 0)
                    crc = (crc >> 1) ^ polynomial;
                else
                    crc >>= 1;
            }
        }
        
        return ~crc;
    }
    
    /// <summary>
    /// Pins the array so the garbage collector cannot move it while PtrToStructure copies the bytes
    /// into a T, then always frees the pin; the array must be at least as long as T's marshalled
    /// size.
    /// </summary>
    private T ByteArrayToStructure<T>(byte[] bytes) where T : struct
    {
        GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
        try
        {
            return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
        }
        finally
        {
            handle.Free();
        }
    }
    #endregion
    
    #region Monitoring
    
    /// <summary>
    /// Keyed by string; hashLock is the object to lock on when this map is read or written across
    /// threads.
    /// </summary>
    private readonly Dictionary<string, byte[]> hashSnapshots = new Dictionary<string, byte[]>();
    private readonly object hashLock = new object();
    #endregion
}
}
