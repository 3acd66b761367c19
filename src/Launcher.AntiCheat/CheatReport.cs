using System;
using System.Collections.Generic;

namespace Launcher.AntiCheat
{
    /// <summary>
    /// Отчёт о подозрительной активности.
    /// Генерируется при обнаружении читов.
    /// </summary>
    public class CheatReport
    {
        /// <summary>Уникальный ID отчёта</summary>
        public string ReportId { get; set; }

        /// <summary>Время обнаружения</summary>
        public DateTime Timestamp { get; set; }

        /// <summary>ID игрока (VK)</summary>
        public required string UserId { get; set; }

        /// <summary>Тип обнаруженного чита</summary>
        public required string CheatType { get; set; }

        /// <summary>Описание обнаружения</summary>
        public required string Description { get; set; }

        /// <summary>Обнаруженные процессы</summary>
        public List<string> DetectedProcesses { get; set; }

        /// <summary>Системная информация</summary>
        public Dictionary<string, string>? SystemInfo { get; set; }

        /// <summary>Имя процесса игры</summary>
        public string GameProcessName { get; set; }

        /// <summary>ID процесса игры</summary>
        public int? GameProcessId { get; set; }

        /// <summary>Модули игры</summary>
        public List<string>? LoadedModules { get; set; }

        /// <summary>Снимок памяти (хеш)</summary>
        public string? MemorySnapshot { get; set; }
    }
}
