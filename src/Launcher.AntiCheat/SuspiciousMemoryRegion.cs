/*
 * Records one flagged memory region with its base address, size, protection flags and the reason
 * it was flagged.
 */
using System;
using System.Collections.Immutable;
using Microsoft.Win32.SafeHandles;

namespace Launcher.AntiCheat
{
    /// <summary>
    /// Подозрительный регион памяти
    /// </summary>
    public class SuspiciousMemoryRegion
    {
        public IntPtr BaseAddress { get; set; }
        /// <summary>
        /// A uint size, so it is limited to under 4 GB.
        /// </summary>
        public uint Size { get; set; }
        public uint Protection { get; set; }
        public string Reason { get; set; } = string.Empty;
    }
}
