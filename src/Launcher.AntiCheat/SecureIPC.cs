/*
 * Holds process-wide state for a named-pipe link between launcher and game: a name prefix, timeout
 * and retry limits, the pipe name and an authentication token. It also keeps a client-side
 * cancellation source with a retry counter, a lock for server-side work, and an event raised when
 * the launcher side disconnects.
 */
using System;
using System.IO.Pipes;
using System.Management;
using System.Security.Cryptography;
using System.Threading;

namespace Launcher.AntiCheat
{
    /// <summary>
    /// Secure Named Pipes с проверкой подлинности лаунчера.
    /// Защищает от спуфинга и подмены процесса.
    ///
    /// Архитектура:
    /// - Launcher создает pipe с именем включающим хеш HWID
    /// - Game проверяет что pipe принадлежит правильному лаунчеру
    /// - Токен аутентификации используется для защиты от replay атак
    /// </summary>
    public static class SecureIPC
    {
        #region Constants

        private const string PipeNamePrefix = "MKLauncher_";
        /// <summary>
        /// Both timeouts are in milliseconds: 5 s for reads and 3 s for connection attempts.
        /// </summary>
        private const int ReadTimeoutMs = 5000;
        private const int ConnectTimeoutMs = 3000;
        private const int MaxRetries = 3;

        #endregion

        #region State

        private static string PipeName;
        private static byte[] AuthenticationToken;
        private static string ServerPath;

        // Для клиента (игры)
        private static CancellationTokenSource ClientCancellationTokenSource;
        private static int ClientRetryCount;

        // Для сервера (лаунчера)
        private static readonly object ServerLock = new();

        #endregion

        #region Events

        /// <summary>
        /// Событие: лаунчер отключился - игра должна закрыться немедленно.
        /// </summary>
        public static event Action? OnLauncherDisconnected;

        /// <summary>
        /// Вызывает OnLauncherDisconnected.
        /// </summary>
        private static void InvokeDisconnectedEvent()
        {
            // The null-conditional operator reads the delegate once, so with no subscribers
            // nothing happens, and an unsubscribe racing this call cannot cause a null reference.
            OnLauncherDisconnected?.Invoke();
        }

        #endregion
    }
}
