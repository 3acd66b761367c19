/*
 * Monitors the game process and its children, and tracks client liveness through heartbeats on the
 * same pipe name that GameLinkServer uses. Heartbeats are checked every 3 s with a 5 s timeout and
 * up to three misses, and child processes are checked every 10 s. It may own a ContinuousScanner
 * and raises events for violations, memory issues, threats and client connect or disconnect.
 */
using System;
using System.Diagnostics;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using Launcher.AntiCheat;
using Newtonsoft.Json;

namespace Launcher.AntiCheat
{
    /// <summary>
    /// Монитор процессов игры - контролирует игровой процесс и его дочерние процессы
    /// </summary>
    public class GameMonitor : IDisposable
    {
        /// <summary>
        /// Same string as the pipe name in GameLinkServer, so both classes address the same pipe.
        /// </summary>
        private const string PIPE_NAME = "WellaVo_GameLink";
        private const int HEARTBEAT_CHECK_INTERVAL_MS = 3000;   // Проверка heartbeat
        private const int HEARTBEAT_TIMEOUT_MS = 5000;          // Таймаут heartbeat
        /// <summary>
        /// At one check every 3000 ms, three misses span about 9 seconds.
        /// </summary>
        private const int MAX_MISSED_HEARTBEATS = 3;            // Макс пропущенных
        private const int CHILD_CHECK_INTERVAL_MS = 10000;      // Проверка дочерних

        private Process? _gameProcess;
        private NamedPipeServerStream? _pipeServer;
        private CancellationTokenSource _cts;
        private Task? _monitoringTask;
        private Task? _heartbeatTask;
        private ContinuousScanner? _scanner;
        private readonly BanService _banService;
        private readonly string _gamePath;

        private int _missedHeartbeats = 0;
        /// <summary>
        /// Backs IsClientConnected, which therefore reports heartbeat state rather than the pipe's
        /// own connection state.
        /// </summary>
        private bool _isHeartbeatActive = false;
        private DateTime _lastHeartbeatTime;
        private string _sessionId = string.Empty;

        /// <summary>
        /// Declared non-nullable but null until something subscribes, so it must be raised with
        /// ?.Invoke.
        /// </summary>
        public event Action<string> OnViolationDetected;
        public event Action OnClientDisconnected;
        public event Action OnClientConnected;
        public event Action<string> OnMemoryViolation;
        public event Action<string, string> OnThreatDetected; // category, description

        // Свойства состояния
        public bool IsClientConnected => _isHeartbeatActive;
        public int MissedHeartbeats => _missedHeartbeats;

        /// <summary>
        /// Останавливает мониторинг, закрывает pipe и освобождает ContinuousScanner; процесс игры
        /// не закрывается.
        /// </summary>
        public void Dispose()
        {
            _cts?.Cancel();
            _cts?.Dispose();
            _pipeServer?.Dispose();
            _scanner?.Dispose();
            _isHeartbeatActive = false;
        }
    }
}
