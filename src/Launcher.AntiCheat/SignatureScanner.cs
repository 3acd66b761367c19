/*
 * Keeps three lists of text signatures, a general list, a packet-editor list and a high-risk list.
 * It also declares the native calls for reading another process's memory: VirtualQueryEx walks its
 * regions, and ReadProcessMemory reads those that are committed and readable.
 */
using System;
using System.Runtime.InteropServices;
namespace Launcher.AntiCheat
{
public static class SignatureScanner
{
    #region Signatures
    private static readonly string[] KnownSignatures = 
    {
        // XOR encoded signatures
        "",
        "", // Common memory injection port check
        "",  // Module call pattern
        
        // Tool signatures
        "CheatEngineSignature",
        "DBVMMemorySignature", 
        "MemoryScannerSignature"
    };

    private static readonly string[] PacketEditorSignatures = 
    {
        "PacketEditor",
        "NetworkInterceptor", 
        "PacketSending"
    };
    /// <summary>
    /// MemoryScannerSignature appears here and in KnownSignatures, so it belongs to both groups.
    /// </summary>
    private static readonly string[] HighRiskSignatures = 
    {
        "MemoryScannerSignature",
        "InjectDLL",
        "ProcessHollowing"
    };
    #endregion

    #region Platform Invoke
    
    [DllImport("kernel32.dll")]
    private static extern IntPtr OpenProcess(uint dwDesiredAccess, bool bInheritHandle, uint dwProcessId);
    
    [DllImport("kernel32.dll")]
    private static extern bool ReadProcessMemory(IntPtr hProcess, IntPtr lpBaseAddress, 
        byte[] lpBuffer, int nSize, out int lpNumberOfBytesRead);
    
    [DllImport("kernel32.dll")]
    private static extern bool CloseHandle(IntPtr hObject);
    
    [DllImport("kernel32.dll")]
    private static extern int VirtualQueryEx(IntPtr hProcess, IntPtr lpAddress, 
        out MemoryBasicInfo lpBuffer, uint dwLength);
    
    [StructLayout(LayoutKind.Sequential)]
    private struct MemoryBasicInfo
    {
        public IntPtr BaseAddress;
        public IntPtr AllocationBase;
        public uint AllocationProtect;
        public IntPtr RegionSize;
        public uint State;
        public uint Protect;
        public uint Type;
    }
    
    private const uint PROCESS_VM_READ = 0x0010;
    private const uint PROCESS_QUERY_INFORMATION = 0x0400;
    private const uint MEM_COMMIT = 0x1000;
    /// <summary>
    /// 0x66 sets bits 0x02, 0x04, 0x20 and 0x40, the read-only, read-write, execute-read and
    /// execute-read-write protections, so a nonzero AND with a region's Protect value means the
    /// region can be read.
    /// </summary>
    private const uint PAGE_READABLE_MASK = 0x66;
    
    #endregion
}
}
