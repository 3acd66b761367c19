/*
 * Collects the outcome of one scan as a flag for each category plus a list of readable
 * descriptions of what was found; every flag, IsClean included, defaults to false.
 */
using System.Collections.Generic;

namespace Launcher.AntiCheat
{
    /// <summary>
    /// Результат сканирования на читы
    /// </summary>
    public class CheatScanResult
    {
        /// <summary>
        /// Independent of the other flags, since nothing here derives it from them; a new result
        /// reads as not clean until a caller sets it.
        /// </summary>
        public bool IsClean { get; set; }
        public bool CheatProcessesDetected { get; set; }
        public bool SuspiciousWindowsDetected { get; set; }
        public bool WpeDetected { get; set; }
        public bool CeDriverDetected { get; set; }
        public bool CeRegistryDetected { get; set; }
        public bool SnifferDetected { get; set; }
        public bool ClickerDetected { get; set; }
        public bool ChamdDetected { get; set; }
        public bool LunarEngineDetected { get; set; }
        public bool VirtualMachineDetected { get; set; }
        public List<string> DetectedItems { get; set; } = new List<string>();
    }
}
