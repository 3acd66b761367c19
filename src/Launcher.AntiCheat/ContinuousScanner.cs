/*
 * Runs repeated checks against a running game process on separate intervals, from 8 seconds for
 * new processes to 5 minutes for integrity. It raises OnThreatDetected with a type and details, or
 * OnCriticalThreat with a reason. It tracks analysed process ids and detected threat strings in
 * sets, caches the game's process list and refreshes it after two minutes, and stops its
 * background task through a cancellation source. Thread and integrity monitoring helpers are held
 * as fields, and the integrity one may be null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Launcher.AntiCheat
{
    /// <summary>
    /// Continuous scanner — анти-отладка, анти-дамп и мониторинг памяти
    /// </summary>
    public class ContinuousScanner : IDisposable
    {
        private readonly Process _gameProcess;
        private readonly BanService _banService;
        private CancellationTokenSource _cts;
        private Task _monitoringTask;
        /// <summary>
        /// Readonly reference, so the set itself is never replaced; it can only be cleared or added
        /// to.
        /// </summary>
        private readonly HashSet<int> _analyzedPids;
        private readonly HashSet<string> _detectedThreats;

        // === ПОЛЯ ДЛЯ РАСШИРЕННОГО МОНИТОРИНГА ===
        private readonly ThreadMonitor _threadMonitor;
        /// <summary>
        /// Nullable, so every use must check for null.
        /// </summary>
        private IntegrityChecker? _integrityChecker;

        // === ИНТЕРВАЛЫ СКАНИРОВАНИЙ (в мс) ===
        private const int PROCESS_SCAN_INTERVAL = 8000;       // Сканирование новых процессов запуска
        private const int DEBUGGER_CHECK_INTERVAL = 30000;     // Проверка отладчиков
        private const int MODULE_SCAN_INTERVAL = 45000;
        private const int WINDOWS_SCAN_INTERVAL = 60000;       // Сканирование окон
        private const int MEMORY_DUMP_CHECK_INTERVAL = 20000;  // Проверка дампов
        private const int SCAN_SCRIPTS_INTERVAL = 60000;  // Сканирование скриптов
        private const int THREAD_MONITOR_INTERVAL = 120000;    // Мониторинг потоков (каждые 2 мин)
        private const int VM_WATCH_INTERVAL = 120000;          // Наблюдение за VM (каждые 2 мин)
        private const int DRIVER_SCAN_INTERVAL = 45000;        // Сканирование драйверов каждые 45с
        private const int CHILD_PROCESS_CHECK_INTERVAL = 30000;    // Монитор дочерних процессов (30с)
        private const int PROTECTION_CHECK_INTERVAL = 25000;       // Краткое сканирование защиты (25с)
        /// <summary>
        /// 15000 ms = 15 s, the shortest interval after the 8 s process scan.
        /// </summary>
        private const int SIGNATURE_SCAN_INTERVAL = 15000;
        /// <summary>
        /// 300000 ms = 5 minutes.
        /// </summary>
        private const int INTEGRITY_CHECK_INTERVAL = 300000;
        private const int ENVIRONMENT_CHECK_INTERVAL = 120000;
        /// <summary>
        /// 180000 ms = 3 minutes.
        /// </summary>
        private const int HANDLE_SCAN_INTERVAL = 180000;

        // === ХРАНИЛИЩЕ РЕЗУЛЬТАТОВ (для корреляции при закрытии) ===
        private Process[] _currentGameProcesses;
        /// <summary>
        /// Compared with ProcessUpdateInterval: if the last update was at 12:00:00, the cached list
        /// counts as stale after 12:02:00.
        /// </summary>
        private DateTime _lastProcessUpdateTime;

        private static readonly TimeSpan ProcessUpdateInterval = TimeSpan.FromMinutes(2);

        /// <summary>
        /// Declared non-nullable but null until something subscribes, so it must be raised with
        /// ?.Invoke.
        /// </summary>
        public event Action<string, string> OnThreatDetected;      // threatType, details
        public event Action<string> OnCriticalThreat;              // reason

        /// <summary>
        /// Останавливает сканирование и освобождает IntegrityChecker; процессы игры не закрываются.
        /// </summary>
        public void Dispose()
        {
            _cts?.Cancel();
            _cts?.Dispose();
            _integrityChecker?.Dispose();
        }
    }
}
