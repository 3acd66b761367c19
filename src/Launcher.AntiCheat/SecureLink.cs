/*
 * Holds the launcher-side state of a link to the game that can run over shared memory or a named
 * pipe. A session token, encryption key, hardware id and BanService are fixed at construction. The
 * memory-mapped file, its view accessor and the pipe server are the transport objects. A
 * cancellation source is paired with a reader task and a health-monitor task. A per-instance lock
 * sits beside the connection, validation and failure-count state. Read-only properties expose that
 * state, and events announce connection, disconnection and validation.
 */
using System;
using System.Diagnostics;
using System.IO.MemoryMappedFiles;
using System.IO.Pipes;
using System.Management;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Launcher.AntiCheat
{
    /// <summary>
    /// Secure Link Protocol - надежный канал связи Launcher↔Game с криптографической верификацией.
    ///
    /// Особенности:
    /// - Четыре независимых канала с fallback
    /// - Криптографическая верификация источника (HMAC-SHA256)
    /// - Защита от replay атак (nonce + timestamp)
    /// - Обнаружение подделки процессов
    /// - В-памяти только (нет следов на диске)
    /// - Защита от disconnect/reconnect атак
    /// </summary>
    public class SecureLink : IDisposable
    {
        #region Константы

        /// <summary>
        /// The Local\ prefix puts the named mutex in the current logon session's namespace, so
        /// launchers running in other sessions do not see it.
        /// </summary>
        private const string MutexName = @"Local\WellaVo_SecureLink";
        private const string PipeBaseName = "WellaVo_GameLink";
        /// <summary>
        /// Encoded to UTF-8 once during type initialization and shared by every instance.
        /// </summary>
        private static readonly byte[] StaticEntropy = Encoding.UTF8.GetBytes("STATIC_ENTROPY_PLACEHOLDER");
        private const int MaxMessageSize = 4096;
        private const int SharedMemorySize = 256;
        private const int MaxConnectionAttempts = 3840;
        private const int ChannelStartupDelayMs = 1000;
        private const int HealthCheckIntervalMs = 10;
        private const int MaxMessageAgeMs = 300;

        #endregion

        #region Поля

        private readonly string _sessionToken;
        private readonly byte[] _encryptionKey;
        private readonly string _hwid;
        private readonly BanService _banService;

        private MemoryMappedFile _mmf;
        /// <summary>
        /// The accessor is a view into _mmf and is valid only while _mmf remains open.
        /// </summary>
        private MemoryMappedViewAccessor _mmAccessor;
        private NamedPipeServerStream _pipeServer;

        private CancellationTokenSource _cts;
        private Task _mmReaderTask;
        private Task _healthMonitorTask;
        private Process _gameProcess;

        /// <summary>
        /// The lock is per instance, so two SecureLink objects never block each other.
        /// </summary>
        private readonly object _lock = new();
        private bool _isClientConnected;
        private bool _isClientValidated;
        private int _connectionFailures;
        private LinkChannel _activeChannel;

        /// <summary>
        /// Static, so a single counter is shared by every SecureLink in the process and is not
        /// reset when an instance is disposed.
        /// </summary>
        private static int _messageCounter = 0;

        #endregion

        #region События

        /// <summary>
        /// Событие: клиент успешно подключился через канал.
        /// </summary>
        public event Action<LinkChannel>? OnClientConnected;

        /// <summary>
        /// Событие: клиент отключился.
        /// </summary>
        public event Action? OnClientDisconnected;

        /// <summary>
        /// Событие: клиент прошел валидацию.
        /// </summary>
        public event Action? OnClientValidated;

        #endregion

        #region Свойства

        /// <summary>
        /// Клиент (игра) подключен.
        /// </summary>
        public bool IsClientConnected => _isClientConnected;

        /// <summary>
        /// Клиент прошел валидацию.
        /// </summary>
        public bool IsClientValidated => _isClientValidated;

        /// <summary>
        /// Активный канал связи.
        /// </summary>
        public LinkChannel ActiveChannel => _activeChannel;

        /// <summary>
        /// Токен сессии для будущих проверок.
        /// </summary>
        public string SessionToken => _sessionToken;

        #endregion

        #region Dispose

        /// <summary>
        /// Останавливает каналы и закрывает shared memory и pipe; процесс игры не закрывается.
        /// </summary>
        public void Dispose()
        {
            _cts?.Cancel();
            _cts?.Dispose();
            _mmAccessor?.Dispose();
            _mmf?.Dispose();
            _pipeServer?.Dispose();
            _isClientConnected = false;
            _isClientValidated = false;
        }

        #endregion
    }
}
