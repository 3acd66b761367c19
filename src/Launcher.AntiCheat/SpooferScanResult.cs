namespace Launcher.AntiCheat
{
    /// <summary>
    /// Результат сканирования на спуфы/подмену HWID.
    /// </summary>
    public class SpooferScanResult
    {
        /// <summary>
        /// Обнаружен спуфер.
        /// </summary>
        public bool IsSpooferDetected { get; set; }

        /// <summary>
        /// Оценка подозрительности.
        /// </summary>
        public int SuspicionScore { get; set; }

        /// <summary>
        /// драйверы спуфов обнаружены.
        /// </summary>
        public bool SpooferDriversDetected { get; set; }

        /// <summary>
        /// Процессы спуфов обнаружены.
        /// </summary>
        public bool SpooferProcessesDetected { get; set; }

        /// <summary>
        /// данные не сходятся - HardwareId расходится с WMi.
        /// </summary>
        public bool DataInconsistencyDetected { get; set; }

        /// <summary>
        /// Реестр изменён - отклонение в ключах.
        /// </summary>
        public bool RegistryAnomaliesDetected { get; set; }

        /// <summary>
        /// Список подозрений.
        /// </summary>
        public System.Collections.Generic.List<string> Suspicions { get; set; } = new();

        /// <summary>
        /// Отпечаток оборудования.
        /// </summary>
        public string HardwareFingerprint { get; set; }
    }
}
