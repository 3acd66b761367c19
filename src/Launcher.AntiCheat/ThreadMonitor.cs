/*
 * Declares the native calls and state for watching a game process's threads. OpenThread with query
 * rights gives a handle, and NtQueryInformationThread with class 9 returns a thread's start
 * address. GetThreadTimes returns its creation, exit, kernel and user times in 100-nanosecond
 * units.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
namespace Launcher.AntiCheat
{
public class ThreadMonitor
{
    #region Native Methods
    
    [DllImport("kernel32.dll")]
    private static extern IntPtr OpenThread(uint dwDesiredAccess, bool bInheritHandle, uint dwThreadId);
    
    [DllImport("kernel32.dll")]
    private static extern bool CloseHandle(IntPtr hObject);
    
    [DllImport("ntdll.dll")]
    private static extern int NtQueryInformationThread(IntPtr ThreadHandle, int ThreadInformationClass, 
        IntPtr ThreadInformation, int ThreadInformationLength, out int ReturnLength);
    
    [DllImport("kernel32.dll")]
    private static extern bool GetThreadTimes(IntPtr hThread, out long lpCreationTime, out long lpExitTime, 
        out long lpKernelTime, out long lpUserTime);
    
    private const uint THREAD_QUERY_LIMITED_INFORMATION = 0x0800;
    private const uint THREAD_QUERY_INFORMATION = 0x0040;
    private const int ThreadQuerySetWin32StartAddress = 9;
    
    #endregion
    
    #region Monitoring
    private readonly Process _gameProcess;
    /// <summary>
    /// IDs of threads already seen, so new ones stand out.
    /// </summary>
    private readonly HashSet<int> _knownThreads;
    private readonly int _maxAllowedThreads;
    private DateTime _lastCheckTime;
    #endregion
}
}
