/*
 * Describes one executable section of a loaded module: the module name and optional path, the
 * section name, address and size, its original characteristic flags and a reason it was recorded.
 */
using System;

namespace Launcher.AntiCheat
{
    /// <summary>
    /// Информация об исполняемой секции модуля игры
    /// </summary>
    public class ExecutableSectionInfo
    {
        public string ModuleName { get; set; } = string.Empty;
        /// <summary>
        /// Nullable, unlike ModuleName, so callers must allow for a missing path.
        /// </summary>
        public string? ModulePath { get; set; }
        public string SectionName { get; set; } = string.Empty;
        public IntPtr SectionAddress { get; set; }
        public uint SectionSize { get; set; }
        public uint OriginalCharacteristics { get; set; }
        public string Reason { get; set; } = string.Empty;
    }
}
