/*
 * Keeps the launcher-side state of a named-pipe session with the game. The pipe name, nonce bytes
 * and hardware id are fixed at construction, and a BanService is held as a dependency. A
 * cancellation source is paired with a background server task. A private lock, the session
 * creation time and an authentication flag describe the current session. Three events report
 * authentication, logout and disconnection to subscribers.
 */
using System;
using System.Diagnostics;
using System.IO.Pipes;
using System.Management;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace Launcher.AntiCheat
{
    /// <summary>
    /// Защищённый IPC лаунчера.
    /// Использует Named Pipe с верификацией PID и одноразовыми nonce токенами.
    ///
    /// Архитектура:
    /// Сервер-сторона (лаунчер):
    /// 1. Создаёт Named Pipe с уникальным именем (HWID + случайный GUID)
    /// 2. Генерирует одноразовый nonce токен
    /// 3. Принимает подключение от игры
    /// 4. Верифицирует PID подключившегося клиента
    /// 5. Верифицирует nonce токен
    /// 6. Отправляет данные пользователя
    ///
    /// Клиент-сторона (игра):
    /// 1. Читает имя pipe из файла сессии
    /// 2. Подключается к pipe
    /// 3. Получает nonce токен
    /// 4. Проверяет PID
    /// 5. Запрашивает данные пользователя
    /// 6. Проверяет подпись
    ///
    /// Защита:
    /// - PID bind: имя pipe содержит HWID, только процесс на этой машине может подключиться
    /// - Nonce: одноразовый токен предотвращает replay атаки
    /// - Process verification: проверка что процесс-лаунчер является дочерним
    /// </summary>
    public class SecureLauncherIPC : IDisposable
    {
        #region Поля

        private readonly BanService _banService;
        private readonly string _pipeName;
        /// <summary>
        /// Readonly fixes only the array reference; the bytes inside can still be changed.
        /// </summary>
        private readonly byte[] _pipeNonce;
        private readonly string _hwid;

        private CancellationTokenSource _cts;
        private Task _serverTask;
        private Process _launcherProcess;
        /// <summary>
        /// Private to this instance, so no outside code can take this lock and interfere with its
        /// holders.
        /// </summary>
        private readonly object _lock = new();

        private DateTime _sessionCreatedAt;
        private bool _isAuthenticated;

        #endregion

        #region События

        /// <summary>
        /// Вызывается когда игра подключается и верифицируется.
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
        public string SessionToken { get; }

        #endregion

        #region Dispose

        /// <summary>
        /// Останавливает сервер и завершает сессию; процесс лаунчера не закрывается.
        /// </summary>
        public void Dispose()
        {
            _cts?.Cancel();
            _cts?.Dispose();
            _isAuthenticated = false;
        }

        #endregion
    }
}
