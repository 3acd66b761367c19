/*
 * Holds a fixed table of kernel driver file names, each mapped to a description, a threat level
 * and a category, together with the native declarations needed to list the kernel modules that are
 * loaded. The drivers folder path is computed once from the system directory, so driver files on
 * disk can be checked by name under it. NtQuerySystemInformation with the module-information class
 * fills a buffer of native module records whose entries follow the LoadedModuleInfo layout. Each
 * hit can be reported as a DriverMatch, which records the name, where it was found, how it was
 * found and whether it is loaded. Threat levels rise from Low to Critical.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Launcher.AntiCheat
{
    /// <summary>
    /// Сканер заблокированных драйверов (ProcessHacker, KsDumper, DbkDriver и др.)
    /// </summary>
    public static class BlacklistedDriverScanner
    {
        /// <summary>
        /// Information class passed to NtQuerySystemInformation to request the loaded kernel module
        /// list; the caller supplies the buffer and its length, and returnLength reports the size
        /// the call needed.
        /// </summary>
        private const int SystemModuleInformation = 11;

        /// <summary>
        /// Resolves to the drivers subfolder of the system directory and is evaluated once, when
        /// the class is first used; every on-disk lookup by driver file name shares this one path.
        /// </summary>
        private static readonly string _driversDirectory =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "drivers");

        /// <summary>
        /// База заблокированных драйверов → (описание, категория, уровень угрозы)
        /// </summary>
        private static readonly Dictionary<string, (string description, DriverThreatLevel threat, string category)> _blockedDrivers = new()
        {
            // === Process Manipulation ===
            { "ProcessHacker.sys", ("Process Hacker kernel driver", DriverThreatLevel.High, "Process Manipulation") },
            { "ProcessHacker2.sys", ("Process Hacker kernel driver v2", DriverThreatLevel.High, "Process Manipulation") },
            { "KProcessHacker.sys", ("KProcessHacker driver", DriverThreatLevel.High, "Process Manipulation") },
            { "KProcessHacker2.sys", ("KProcessHacker driver v2", DriverThreatLevel.High, "Process Manipulation") },
            { "KProcessHacker3.sys", ("KProcessHacker driver v3", DriverThreatLevel.High, "Process Manipulation") },
            { "procexp.sys", ("Sysinternals Process Explorer driver", DriverThreatLevel.Medium, "Process Manipulation") },
            { "procexp152.sys", ("Process Explorer v15.2 driver", DriverThreatLevel.Medium, "Process Manipulation") },

            // === Memory Dumping / Anti-Debug ===
            { "KsDumper.sys", ("KsDumper memory dumping driver", DriverThreatLevel.Critical, "Memory Dumping") },
            { "KsDumper11.sys", ("KsDumper v11 memory dumping driver", DriverThreatLevel.Critical, "Memory Dumping") },
            { "Scylla.sys", ("Scylla imports reconstruction", DriverThreatLevel.High, "Memory Dumping") },
            { "ScyllaHide.sys", ("ScyllaHide anti-debug driver", DriverThreatLevel.Critical, "Anti-Debug") },
            { "ScyllaHide2.sys", ("ScyllaHide v2 anti-debug driver", DriverThreatLevel.Critical, "Anti-Debug") },
            { "x64dbg.sys", ("x64dbg debugger driver", DriverThreatLevel.Medium, "Debugger") },
            { "ollydbg.sys", ("OllyDbg debugger driver", DriverThreatLevel.Medium, "Debugger") },

            // === Code Injection / Kernel Code ===
            { "DbkDriver.sys", ("DbkDriver (Cheat Engine kernel)", DriverThreatLevel.Critical, "Code Injection") },
            { "DbkDriver64.sys", ("DbkDriver64 (Cheat Engine kernel)", DriverThreatLevel.Critical, "Code Injection") },
            { "example.sys", ("Known cheat driver sample", DriverThreatLevel.Critical, "Known Cheat") },

            // === Anti-Cheat / Detection ===
            { "HyperDbg.sys", ("HyperDbg hypervisor debugger", DriverThreatLevel.High, "Hypervisor") },
            { "hyperdbg-hypervisor.sys", ("HyperDbg hypervisor", DriverThreatLevel.High, "Hypervisor") },
            { "PowerTool.sys", ("PowerTool driver", DriverThreatLevel.High, "Process Manipulation") },
            { "PowerTool64.sys", ("PowerTool driver 64-bit", DriverThreatLevel.High, "Process Manipulation") },
            { "IObitUnlocker.sys", ("IObit Unlocker driver", DriverThreatLevel.High, "Process Manipulation") },

            // === T1 Nugget специфичные драйверы ===
            { "T1Nugget.sys", ("T1 Nugget kernel driver", DriverThreatLevel.Critical, "Known Cheat") },
            { "T1NuggetMem.sys", ("T1 Nugget memory driver", DriverThreatLevel.Critical, "Known Cheat") },

            // === WPE Pro ===
            { "WPE_User.sys", ("WPE Pro user driver", DriverThreatLevel.High, "Network Editing") },
            { "WPE.sys", ("WPE network editing driver", DriverThreatLevel.High, "Network Editing") },

            // === Memory Hack Tools ===
            { "HackTool.sys", ("Generic hack tool driver", DriverThreatLevel.Critical, "Known Cheat") },
            { "MemEditor.sys", ("Memory editor driver", DriverThreatLevel.High, "Memory Manipulation") },
            { "FreezeMemory.sys", ("Memory freeze driver", DriverThreatLevel.High, "Memory Manipulation") },
            { "SpeedHack.sys", ("Speed hack driver (game speed manipulation)", DriverThreatLevel.Critical, "Known Cheat") },
            { "SpeedHack64.sys", ("Speed hack driver 64-bit", DriverThreatLevel.Critical, "Known Cheat") },

            // === Cheat Engine drivers ===
            { "speedhack.sys", ("Cheat Engine speedhack driver", DriverThreatLevel.Critical, "Known Cheat") },

            // === WeMod / Cheat frameworks ===
            { "CheatEngine611.sys", ("Cheat Engine v6.11 driver", DriverThreatLevel.Critical, "Known Cheat") },
        };

        // NtQuerySystemInformation — нативный вызов
        [DllImport("ntdll.dll")]
        private static extern int NtQuerySystemInformation(int systemInformationClass, IntPtr systemInformation, int systemInformationLength, out int returnLength);

        /// <summary>
        /// Результат сканирования драйвера
        /// </summary>
        public class DriverMatch
        {
            public string DriverName { get; set; } = string.Empty;
            public string Description { get; set; } = string.Empty;
            /// <summary>
            /// Location where the driver was found; it starts as an empty string, so it is never
            /// null unless a caller assigns null.
            /// </summary>
            public string FullPath { get; set; } = string.Empty;
            public string Category { get; set; } = string.Empty;
            /// <summary>
            /// Text describing how the match was made; it stays empty until set.
            /// </summary>
            public string DetectionMethod { get; set; } = string.Empty;
            public string ServiceName { get; set; } = string.Empty;
            /// <summary>
            /// False by default, so a match built from a file on disk alone reads as not loaded
            /// until set.
            /// </summary>
            public bool IsCurrentlyLoaded { get; set; }
            /// <summary>
            /// Defaults to Low, the first enum value, when not assigned: a new DriverMatch() has
            /// ThreatLevel Low.
            /// </summary>
            public DriverThreatLevel ThreatLevel { get; set; }
        }

        /// <summary>
        /// Уровень угрозы обнаруженного драйвера
        /// </summary>
        public enum DriverThreatLevel
        {
            /// <summary>Низкий (info)</summary>
            Low,
            /// <summary>Средний (подозрительно)</summary>
            Medium,
            /// <summary>Высокий (точно чит)</summary>
            High,
            /// <summary>Критический (kernel-mode чит)</summary>
            Critical
        }

        /// <summary>
        /// Mirrors one native module record from the module-information query. With sequential
        /// layout the field order and sizes must match the native record exactly, and the IntPtr
        /// fields make the struct's size depend on process bitness.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct LoadedModuleInfo
        {
            public IntPtr Reserved0;
            public IntPtr Reserved1;
            /// <summary>
            /// Kernel address at which the module image is mapped.
            /// </summary>
            public IntPtr ImageBase;
            public uint ImageSize;
            public uint Flags;
            public ushort LoadOrderIndex;
            public ushort InitOrderIndex;
            public ushort LoadCount;
            /// <summary>
            /// Byte offset within FullPathName where the file-name part begins. For example, in
            /// "\SystemRoot\system32\drivers\x.sys" the offset is 29, and the bytes from there up
            /// to the first zero give "x.sys".
            /// </summary>
            public ushort NameOffset;
            /// <summary>
            /// Fixed 256-byte buffer holding a zero-padded narrow-character path; the marshaller
            /// copies exactly 256 bytes, so the struct size depends on this constant.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public byte[] FullPathName;
        }
    }
}
