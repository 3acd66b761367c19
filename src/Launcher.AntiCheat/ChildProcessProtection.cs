/*
 * Watches one game process for forbidden tools and blocked drivers and reports through the
 * OnViolation and OnChildExited events. It keeps the Process it watches, a cancellation source for
 * its background work, a check interval, the time of the last check and a set of violation strings
 * already detected. The native calls open a process with query and read rights, query its basic
 * information (PEB address and parent id) and read its memory. Handles from OpenProcess must be
 * closed with CloseHandle, and _disposed tracks disposal.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace Launcher.AntiCheat
{
    /// <summary>
    /// Защита дочернего процесса игры (Child Process Protection)
    /// </summary>
    public class ChildProcessProtection : IDisposable
    {
        // === P/Invoke константы ===
        private const uint PROCESS_QUERY_INFORMATION = 0x0400;
        /// <summary>
        /// Combined with PROCESS_QUERY_INFORMATION it gives 0x0410, the rights that
        /// NtQueryInformationProcess and ReadProcessMemory need on the opened handle.
        /// </summary>
        private const uint PROCESS_VM_READ = 0x0010;
        /// <summary>
        /// Class 0 returns the native basic-information record, laid out as ProcessBasicInfo.
        /// </summary>
        private const int ProcessBasicInformation = 0;
        
        // === Процессы и драйверы, которые НЕ должны быть подключены ===
        private static readonly string[] _forbiddenProcesses = new string[]
        {
            "cheatengine", "cheat engine", "ida", "ollydbg", "x64dbg", 
            "x32dbg", "immunity", "windbg", "processhacker", "systeminformer",
            "wireshark", "logtool", "charlesproxy", "assistant.exe", "floatassistant.exe",
            "autoclickerpro.exe", "fasttrigger.exe", "dolphinv2.exe",
        };

        // === Драйверы, которые НЕ должны быть загружены ===
        private static readonly string[] _badDrivers = new string[]
        {
            "CheatEngine611.sys", "CheatEngine654.sys", "CheatEngine684.sys",
            "CheatEngine6702650.sys", "CheatEngine712.sys", "kdmapper.sys",
            "kdmapperDrv.sys", "masquerade_astrowings.sys", "RC_x64.sys",
            "RC_x86.sys", "RC_x86_64.sys", "RC_x64_64.sys", "CE-x86_64.sys",
            "CE-i386.sys",
        };

        /// <summary>
        /// Null when no handler is attached, so it must be raised with ?.Invoke.
        /// </summary>
        public event System.EventHandler<ChildViolationEventArgs>? OnViolation;
        public event System.EventHandler? OnChildExited;

        private Process? _gameProcess;
        private readonly CancellationTokenSource _cts;
        private readonly string _gamePath;
        private readonly string _gameName;
        private readonly int _syscheckInterval;
        private DateTime _lastCheckTime;
        /// <summary>
        /// Not readonly and not initialised at its declaration, so it must be assigned before first
        /// use.
        /// </summary>
        private HashSet<string> _detectedViolations;
        private bool _disposed = false;

        /// <summary>
        /// Текущее состояние мониторинга
        /// </summary>
        public bool IsMonitoring { get; private set; }

        /// <summary>
        /// Останавливает мониторинг и освобождает его ресурсы; процесс игры не закрывается.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
                return;
            _cts?.Cancel();
            _cts?.Dispose();
            IsMonitoring = false;
            _disposed = true;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool ReadProcessMemory(
            IntPtr hProcess, IntPtr lpBaseAddress, byte[] lpBuffer,
            int dwSize, out int lpNumberOfBytesRead);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr OpenProcess(uint dwDesiredAccess, bool bInheritHandle, int dwProcessId);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// This overload receives a ProcessBasicInfo; processInformationLength must equal that
        /// struct's marshalled size.
        /// </summary>
        [DllImport("ntdll.dll")]
        private static extern int NtQueryInformationProcess(
            IntPtr processHandle, int processInformationClass,
            ref ProcessBasicInfo processInformation, int processInformationLength, out int returnLength);

        /// <summary>
        /// This overload is for information classes that return one pointer-sized value; pass
        /// IntPtr.Size as the length.
        /// </summary>
        [DllImport("ntdll.dll")]
        private static extern int NtQueryInformationProcess(
            IntPtr processHandle, int processInformationClass,
            ref IntPtr processInformation, int processInformationLength, out int returnLength);

        private record ChildViolationRecord
        {
            /// <summary>
            /// Defaults to false when an initializer leaves it out.
            /// </summary>
            public bool IsAllowed { get; init; }
            public ChildViolationType ViolationType { get; init; }
            public string Details { get; init; } = string.Empty;
        }

        // === P/Invoke структуры ===
        [StructLayout(LayoutKind.Sequential)]
        private struct ProcessBasicInfo
        {
            /// <summary>
            /// All fields are pointer-sized, which keeps the native offsets correct in both 32- and
            /// 64-bit processes.
            /// </summary>
            public IntPtr Reserved1;
            public IntPtr PebBaseAddress;
            public IntPtr Reserved2;
            public IntPtr Reserved3;
            public IntPtr UniqueProcessId;
            /// <summary>
            /// Parent process id held as a pointer-sized value; convert it with ToInt32 before
            /// comparing with Process.Id.
            /// </summary>
            public IntPtr InheritedFromUniqueProcessId;
        }
    }
}
