/*
 * Declares the native Windows calls, policy identifiers, flag values and buffer layouts needed to
 * switch on process mitigation policies. It also holds the option presets that choose which
 * policies to enable and a result type that records each policy's outcome. A policy is set by
 * passing an identifier constant to SetProcessMitigationPolicy, together with a pointer to
 * unmanaged memory holding the matching flag struct and that buffer's byte size.
 * GetProcessMitigationPolicy reads the same layout back for a given process handle. The static
 * fields are process-wide state shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Launcher.AntiCheat
{
    /// <summary>
    /// Process Mitigation Policies - встроенная защита Windows из коробки.
    /// Применяются к процессу лаунчера для повышения безопасности.
    /// </summary>
    public static class ProcessMitigations
    {
        #region State

        private static readonly IntPtr CurrentProcessHandle;
        private static List<string> _appliedPolicies;
        private static bool _isApplied;
        private static IntPtr _mappingHandle;

        #endregion

        #region Win32 API

        /// <summary>
        /// Acts only on the calling process. It returns false on failure, and because SetLastError
        /// is true the Win32 error code can then be read with Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetProcessMitigationPolicy(
            int mitigationPolicy,
            IntPtr lpBuffer,
            int dwLength);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetProcessMitigationPolicy(
            IntPtr hProcess,
            int mitigationPolicy,
            IntPtr lpBuffer,
            int dwLength);

        /// <summary>
        /// Returns a pseudo-handle that always refers to the calling process; it does not need to
        /// be closed.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern IntPtr GetCurrentProcess();

        /// <summary>
        /// Bound to the ANSI export, so lpName is marshalled as an ANSI string.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "CreateFileMappingA", SetLastError = true)]
        private static extern IntPtr CreateFileMapping(
            IntPtr hFile,
            IntPtr lpFileMappingAttributes,
            uint flProtect,
            uint dwMaximumSizeHigh,
            uint dwMaximumSizeLow,
            string lpName);

        /// <summary>
        /// Returns the base address of the mapped view, or IntPtr.Zero on failure; UnmapViewOfFile
        /// needs that same address to release the view.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr MapViewOfFile(
            IntPtr hFileMappingObject,
            uint dwDesiredAccess,
            uint dwFileOffsetHigh,
            uint dwFileOffsetLow,
            UIntPtr dwNumberOfBytesToMap);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool UnmapViewOfFile(IntPtr lpBaseAddress);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);

        #endregion

        #region Mitigation Policy Types

        /// <summary>
        /// These values match the Windows PROCESS_MITIGATION_POLICY enumeration; the gaps at 5 to 7
        /// and 9 are policies this class does not declare.
        /// </summary>
        private const int ProcessDEPPolicy = 0;
        private const int ProcessASLRPolicy = 1;
        private const int ProcessDynamicCodePolicy = 2;
        private const int ProcessStrictHandleCheckPolicy = 3;
        private const int ProcessSystemCallDisablePolicy = 4;
        private const int ProcessSignaturePolicy = 8;
        private const int ProcessImageLoadPolicy = 10;

        #endregion

        #region DEP Policy

        [StructLayout(LayoutKind.Sequential)]
        private struct DepPolicyData
        {
            public uint depFlags;
        }

        /// <summary>
        /// Bit 0 of the DEP flags; setting only this bit turns DEP on with no other DEP options.
        /// </summary>
        private const uint PROCESS_DEP_ENABLE = 0x00000001;

        #endregion

        #region Dual Flag Policy

        /// <summary>
        /// Two consecutive 32-bit flag words, 8 bytes in total, for a buffer that carries two flag
        /// fields instead of one.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DualFlagPolicyData
        {
            public uint firstFlags;
            public uint secondFlags;
        }

        #endregion

        #region ASLR Policy

        [StructLayout(LayoutKind.Sequential)]
        private struct AslrPolicyData
        {
            public uint aslrFlags;
        }

        /// <summary>
        /// 0xF is 0x1 | 0x2 | 0x4 | 0x8, so all four lowest ASLR flag bits are set together.
        /// </summary>
        private const uint PROCESS_ASLR_ALL_FLAGS = 0x0000000F;

        #endregion

        #region Dynamic Code Policy

        [StructLayout(LayoutKind.Sequential)]
        private struct DynamicCodePolicyData
        {
            public uint dynamicCodeFlags;
        }

        private const uint PROCESS_DYNAMIC_CODE_ENABLE = 0x00000001;

        #endregion

        #region Strict Handle Check Policy

        /// <summary>
        /// 0x3 sets bits 0 and 1 of the strict-handle flags at once.
        /// </summary>
        private const uint PROCESS_STRICT_HANDLE_CHECK_FLAGS = 0x00000003;

        #endregion

        #region System Call Disable Policy

        [StructLayout(LayoutKind.Sequential)]
        private struct Win32kPolicyData
        {
            public uint win32kFlags;
        }

        private const uint PROCESS_CALL_DISABLE_ENABLE = 0x00000001;

        #endregion

        #region Signature Policy

        [StructLayout(LayoutKind.Sequential)]
        private struct SignedBinaryPolicyData
        {
            public uint signedBinaryFlags;
        }

        private const uint PROCESS_SIGNATURE_ENABLE = 0x00000001;

        #endregion

        #region Image Load Policy

        [StructLayout(LayoutKind.Sequential)]
        private struct ImageLoadPolicyData
        {
            public uint imageLoadFlags;
        }

        /// <summary>
        /// Used together, the two image-load bits give 0x1 | 0x4 = 0x5, leaving bit 1 (0x2) clear.
        /// </summary>
        private const uint PROCESS_IMAGE_LOAD_NO_REMOTE = 0x00000001;
        private const uint PROCESS_IMAGE_LOAD_PREFER_SYSTEM_32 = 0x00000004;

        #endregion

        #region Public Methods

        /// <summary>
        /// Mitigation Policy опции.
        /// </summary>
        public class MitigationOptions
        {
            /// <summary>
            /// By default DEP, ASLR, strict handle checks and the image-load policy are on, while
            /// the dynamic-code, Win32k-disable and signed-binary policies stay off.
            /// </summary>
            public bool EnableDEP { get; set; } = true;
            public bool EnableASLR { get; set; } = true;
            public bool EnableDynamicCodePolicy { get; set; } = false;
            public bool EnableStrictHandles { get; set; } = true;
            public bool DisableWin32kSystemCalls { get; set; } = false;
            public bool RequireSignedBinaries { get; set; } = false;
            public bool EnableImageLoadPolicy { get; set; } = true;

            /// <summary>
            /// Each preset getter builds a new instance, so a caller can change the returned object
            /// without affecting what the next call returns. Default and Safe hold identical
            /// values.
            /// </summary>
            public static MitigationOptions Default => new MitigationOptions();

            /// <summary>
            /// Differs from Default only by also enabling the dynamic-code policy, Win32k
            /// system-call disabling and the signed-binary requirement.
            /// </summary>
            public static MitigationOptions Maximum => new MitigationOptions
            {
                EnableDEP = true,
                EnableASLR = true,
                EnableDynamicCodePolicy = true,
                EnableStrictHandles = true,
                DisableWin32kSystemCalls = true,
                RequireSignedBinaries = true,
                EnableImageLoadPolicy = true
            };

            /// <summary>
            /// Безопасные настройки.
            /// </summary>
            public static MitigationOptions Safe => new MitigationOptions
            {
                EnableDEP = true,
                EnableASLR = true,
                EnableDynamicCodePolicy = false,
                EnableStrictHandles = true,
                DisableWin32kSystemCalls = false,
                RequireSignedBinaries = false,
                EnableImageLoadPolicy = true
            };
        }

        /// <summary>
        /// Результат применения mitigations.
        /// </summary>
        public class MitigationResult
        {
            public bool Success { get; set; }
            /// <summary>
            /// Starts as an empty list, so an unfilled result has no entries rather than null. Each
            /// tuple pairs a policy label with whether it ended up enabled.
            /// </summary>
            public List<(string Policy, bool Enabled)> Policies { get; set; } = new();
        }

        #endregion
    }
}
