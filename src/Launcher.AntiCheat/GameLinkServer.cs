/*
 * Serves the game-link named pipe for the game client, keeping connection state and a
 * missed-heartbeat count alongside a lock object. The heartbeat interval is one second and the
 * timeout ten seconds. Events report connect, disconnect and validation.
 */
using System;
using System.Diagnostics;
using System.IO.Pipes;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Launcher.AntiCheat
{
    /// <summary>
    /// Сервер GameLink - обрабатывает сообщения от клиента игры
    /// </summary>
    public class GameLinkServer : IDisposable
    {
        private const string PIPE_NAME = "WellaVo_GameLink";
        private const int HEARTBEAT_INTERVAL_MS = 1000;
        /// <summary>
        /// With beats every 1000 ms, a 10 s timeout spans about ten missed beats.
        /// </summary>
        private const int HEARTBEAT_TIMEOUT_SEC = 10;
        private readonly string _gamePath;
        private readonly BanService _banService;
        private CancellationTokenSource _cts;
        private Task _listenerTask;
        private NamedPipeServerStream _pipeServer;
        private Process? _gameProcess;
        private bool _isConnected;
        private int _missedHeartbeats;
        /// <summary>
        /// Readonly, so every thread locks the same object for the whole life of the server.
        /// </summary>
        private readonly object _lock = new();

        public event Action? OnClientConnected;
        public event Action? OnClientDisconnected;
        public event Action? OnClientValidated;

        public bool IsClientConnected => _isConnected;
        /// <summary>
        /// Validated only when connected and a game process is attached; if either is missing, the
        /// result is false.
        /// </summary>
        public bool IsClientValidated => _isConnected && _gameProcess != null;

        /// <summary>
        /// Останавливает сервер и закрывает pipe; процесс игры не закрывается.
        /// </summary>
        public void Dispose()
        {
            _cts?.Cancel();
            _cts?.Dispose();
            _pipeServer?.Dispose();
            _isConnected = false;
        }
    }
}
