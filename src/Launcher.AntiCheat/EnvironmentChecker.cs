/*
 * Reports on the host environment as an EnvironmentStatus, with flags for a hypervisor, test
 * signing, debug mode, Secure Boot, Device Guard, VBS and a virtual machine, plus vendor strings.
 * HasCriticalConcerns combines four of those flags, and Secure Boot, Device Guard and VBS do not
 * affect it. The native declarations supply system information and processor-feature tests.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Launcher.AntiCheat
{
    /// <summary>
    /// Проверка окружения системы для надёжной работы античита:
    /// - Hypervisor (VMware, HyperV)
    /// - Test signing — тестовая подпись драйверов
    /// - Debug mode — отладочный режим Windows
    /// - Secure Boot — UEFI безопасная загрузка
    /// - Device Guard / VBS — Virtualization-Based Security
    /// - Virtual Machine — определение виртуальной машины
    /// </summary>
    public static class EnvironmentChecker
    {
        /// <summary>
        /// Feature id passed to IsProcessorFeaturePresent; a true result means virtualization
        /// support is enabled in firmware.
        /// </summary>
        private const uint PF_VIRT_FIRMWARE_ENABLED = 21;

        [DllImport("kernel32.dll")]
        private static extern void GetNativeSystemInfo(out NativeSystemInfo lpSystemInfo);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool IsProcessorFeaturePresent(uint ProcessorFeature);

        /// <summary>
        /// Результат проверки окружения
        /// </summary>
        public class EnvironmentStatus
        {
            public bool HypervisorPresent { get; set; }
            public string HypervisorVendor { get; set; } = string.Empty;
            public bool TestSigningEnabled { get; set; }
            public bool DebugModeEnabled { get; set; }
            public bool SecureBootEnabled { get; set; }
            public bool DeviceGuardEnabled { get; set; }
            public bool VbsEnabled { get; set; }
            public bool IsVirtualMachine { get; set; }
            public string VmVendor { get; set; } = string.Empty;

            /// <summary>
            /// Example: a status with only VbsEnabled or SecureBootEnabled set gives false, while
            /// one with DebugModeEnabled set gives true.
            /// </summary>
            public bool HasCriticalConcerns =>
                HypervisorPresent || TestSigningEnabled || DebugModeEnabled || IsVirtualMachine;
        }

        // === NATIVE STRUCTURES ===
        [StructLayout(LayoutKind.Sequential)]
        private struct NativeSystemInfo
        {
            /// <summary>
            /// Sequential layout of the native system-information record; the leading union is
            /// split into architecture and a reserved word, and the nint fields stay pointer-sized
            /// in either bitness.
            /// </summary>
            public ushort ProcessorArchitecture;
            public ushort Reserved;
            public uint PageSize;
            public nint MinimumApplicationAddress;
            public nint MaximumApplicationAddress;
            public nint ActiveProcessorMask;
            public uint NumberOfProcessors;
            public uint ProcessorType;
            public uint AllocationGranularity;
            public ushort ProcessorLevel;
            public ushort ProcessorRevision;
        }
    }
}
