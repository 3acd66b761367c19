/*
 * Holds the state of a localhost TCP endpoint that the game talks to. A session token and HMAC key
 * are fixed at construction. It keeps a listener with the cancellation source and task that serve
 * it, the tracked game process and the time of last activity. The user identity is recorded once
 * authentication succeeds. Properties expose the token and that identity, and three events report
 * authentication, logout and disconnection.
 */
using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace Launcher.AntiCheat
{
    /// <summary>
    /// Защищённый TCP сервер для связи лаунчер ↔ игра.
    /// Использует localhost TCP с верификацией HMAC подписи.
    /// </summary>
    public class SecureTcpServer : IDisposable
    {
        #region Константы

        /// <summary>
        /// This is only the default port number; nothing here prevents another process from already
        /// holding it.
        /// </summary>
        private const int DefaultPort = 27015;

        #endregion

        #region Поля

        private readonly string _sessionToken;
        private readonly byte[] _hmacKey;
        /// <summary>
        /// These three start as null and stay null until assigned, so any code touching them has to
        /// allow for null.
        /// </summary>
        private TcpListener? _listener;
        private CancellationTokenSource? _cts;
        private Task? _listenerTask;

        private Process? _gameProcess;
        private DateTime _lastActivity;
        private readonly object _lock = new();

        /// <summary>
        /// Both stay null until a user authenticates, and CurrentUserId and CurrentUsername return
        /// them unchanged, so callers must handle null.
        /// </summary>
        private int? _currentUserId;
        private string? _currentUsername;

        #endregion

        #region События

        /// <summary>
        /// Вызывается когда игра подключается и аутентифицируется.
        /// </summary>
        public event Action<int, string>? OnUserAuthenticated;

        /// <summary>
        /// Вызывается когда игра запрашивает logout.
        /// </summary>
        public event Action? OnUserLogout;

        /// <summary>
        /// Вызывается когда клиент отключается.
        /// </summary>
        public event Action? OnClientDisconnected;

        #endregion

        #region Свойства

        /// <summary>
        /// Текущий токен сессии.
        /// </summary>
        public string SessionToken => _sessionToken;

        /// <summary>
        /// Текущий ID пользователя (если аутентифицирован).
        /// </summary>
        public int? CurrentUserId => _currentUserId;

        /// <summary>
        /// Текущее имя пользователя (если аутентифицирован).
        /// </summary>
        public string? CurrentUsername => _currentUsername;

        #endregion

        #region Dispose

        /// <summary>
        /// Останавливает сервер и закрывает listener; процесс игры не закрывается.
        /// </summary>
        public void Dispose()
        {
            _cts?.Cancel();
            _cts?.Dispose();
            _listener?.Stop();
        }

        #endregion
    }
}
