/*
 * Declares VirtualQueryEx and its region record for walking another process's memory, with
 * constants that pick out committed read-write or execute-read-write regions, a 16-byte read size
 * and a 1024-byte scan cap.
 */
using System;
using System.Runtime.InteropServices;
namespace Launcher.AntiCheat
{
public class MemoryScanner
{
    #region Native Methods
    
    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern int VirtualQueryEx(IntPtr hProcess, IntPtr lpAddress, 
        out RegionInfo lpBuffer, uint dwLength);
    
    [StructLayout(LayoutKind.Sequential)]
    private struct RegionInfo
    {
        public IntPtr BaseAddress;
        public IntPtr AllocationBase;
        public uint AllocationProtect;
        public IntPtr RegionSize;
        public uint State;
        public uint Protect;
        public uint Type;
    }
    
    private const uint MEM_COMMIT = 0x1000;
    private const uint PAGE_READWRITE = 0x04;
    private const uint PAGE_EXECUTE_READWRITE = 0x40;
    private const int BYTES_TO_READ = 16;
    private const int MAX_SCAN_SIZE = 1024;
    
    #endregion
}
}
