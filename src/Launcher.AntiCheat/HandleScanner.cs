/*
 * Holds the native entry points, the handle-entry layout and the access-right bits for inspecting
 * handles that other processes hold. The Windows calls form a chain: NtQuerySystemInformation
 * lists handles system-wide, and OpenProcess with duplicate rights reaches a handle's owner.
 * DuplicateHandle copies that handle into this process, NtQueryObject asks for its object type,
 * and GetProcessId reports which process a copied process handle points at.
 */
using System;
using System.Runtime.InteropServices;
namespace Launcher.AntiCheat
{
public class HandleScanner
{
    #region Native Methods
    [DllImport("ntdll.dll")]
    private static extern int NtQuerySystemInformation(int systemInformationClass, IntPtr systemInformation, 
        int systemInformationLength, out int returnLength);
    
    [DllImport("ntdll.dll")]
    private static extern int NtQueryObject(IntPtr handle, int objectInformationClass, 
        IntPtr objectInformation, int objectInformationLength, out int returnLength);
    
    [DllImport("kernel32.dll")]
    private static extern IntPtr OpenProcess(uint dwDesiredAccess, bool bInheritHandle, uint dwProcessId);
    
    [DllImport("kernel32.dll")]
    private static extern bool CloseHandle(IntPtr hObject);
    
    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool DuplicateHandle(IntPtr hSourceProcessHandle, IntPtr hSourceHandle,
        IntPtr hTargetProcessHandle, out IntPtr lpTargetHandle, uint dwDesiredAccess, bool bInheritHandle, uint dwOptions);
    
    [DllImport("kernel32.dll")]
    private static extern IntPtr GetCurrentProcess();
    
    [DllImport("kernel32.dll")]
    private static extern int GetProcessId(IntPtr handle);
    
    /// <summary>
    /// Each entry pairs a handle value and its owner with the access mask it was granted, which the
    /// PROCESS_* bits below can be tested against.
    /// </summary>
    private struct SystemHandleEntry
    {
        public IntPtr ObjectAddress;
        public IntPtr OwnerProcess;
        public IntPtr ObjectName;
        public uint GrantedAccess;
        public ushort CreatorBackTraceIndex;
        public ushort ObjectTypeIndex;
        public uint HandleAttributes;
        public uint HandleValue;
    }
    
    #endregion
    
    #region Constants
    
    private const int SystemHandleInformation = 64;
    private const int ObjectTypeInformation = 2;
    /// <summary>
    /// Needed on the owner's handle before DuplicateHandle can copy one of its handles out; the
    /// query-limited right is the weaker right for basic queries.
    /// </summary>
    private const uint PROCESS_DUP_HANDLE = 0x0040;
    private const uint PROCESS_QUERY_LIMITED_INFORMATION = 0x1000;
    private const uint DUPLICATE_SAME_ACCESS = 0x00000002;
    /// <summary>
    /// Memory read, write, operation and thread-creation rights; OR-ed together, they form a mask
    /// that a handle's GrantedAccess can be compared with.
    /// </summary>
    private const uint PROCESS_VM_READ = 0x0010;
    private const uint PROCESS_VM_WRITE = 0x0020;
    private const uint PROCESS_VM_OPERATION = 0x0008;
    private const uint PROCESS_CREATE_THREAD = 0x0002;
    
    // Known cheat-related process names
    private static readonly string[] SuspiciousHandleNames = 
    {
        "cheatengine", "ce.exe", "cheat", "hack", "inject",
        "dbvm", "vmm", "scanner", "speedhack", "memory"
    };
    
    #endregion
    
    #region Whitelist
    
    /// <summary>
    /// Empty, so it exempts no owner process ID.
    /// </summary>
    private static readonly uint[] whiteListedHandleHolderPIDs = { };
    
    #endregion
}
}
