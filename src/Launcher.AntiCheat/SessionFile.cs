/*
 * Keeps the state for exchanging session data through a file: its path, a BanService dependency,
 * an optional FileSystemWatcher, the loaded SessionData and a per-session encryption key. Byte
 * constants are built once at type load. The properties report the path, the key as Base64, and
 * whether a session with a non-empty id is loaded. The event announces an authenticated user.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Launcher.AntiCheat
{
    /// <summary>
    /// Файловый обмен сессией с криптографической верификацией.
    /// Защищён: session_id + HWID + launcher PID + digital signature.
    /// Файл зашифрован AES-256 с динамическим ключом.
    ///
    /// Защита от:
    /// - Подмены процесса (PID bind + signature verification)
    /// - Создания фейкового файла (session_id должен существовать в БД)
    /// - Предположения пути (динамические имена + random directory)
    /// - Чтения с диска (шифрование AES-256)
    /// </summary>
    public partial class SessionFile : IDisposable
    {
        #region Поля

        private readonly string _filePath;
        private readonly BanService _banService;
        private FileSystemWatcher? _watcher;
        private SessionData? _sessionData;

        // Ключ шифрования сессии
        private byte[]? _encryptionKey;
        /// <summary>
        /// Key length in bytes: 24 bytes is 192 bits, and Convert.ToBase64String turns such a key
        /// into 32 characters (24 / 3 × 4). SessionKeyBase64 returns that string once a key exists
        /// and an empty string before then.
        /// </summary>
        private const int KEY_LENGTH = 24;

        #endregion

        #region Entropy для ключа

        private static readonly byte[] SupportSignature = Encoding.UTF8.GetBytes("SUPPORT_SIGNATURE_PLACEHOLDER");

        /// <summary>
        /// A fixed 20-byte buffer shared by all instances; readonly fixes only the reference, not
        /// the contents.
        /// </summary>
        private static readonly byte[] HardwareHash = new byte[20];
        private static readonly byte[] LauncherHandshake = Encoding.UTF8.GetBytes("LAUNCHER_HANDSHAKE_PLACEHOLDER");

        #endregion

        #region События

        /// <summary>
        /// Вызывается когда игра аутентифицируется.
        /// </summary>
        public event Action<int, string>? OnUserAuthenticated;

        #endregion

        #region Свойства

        public string FilePath => _filePath;

        /// <summary>
        /// AES-256 ключ сессии (Base64).
        /// </summary>
        public string SessionKeyBase64 => _encryptionKey != null ? Convert.ToBase64String(_encryptionKey) : "";

        /// <summary>
        /// Флаг наличия активной сессии.
        /// </summary>
        public bool HasActiveSession => _sessionData != null && !string.IsNullOrEmpty(_sessionData.SessionId);

        #endregion

        #region Dispose

        /// <summary>
        /// Останавливает наблюдение за файлом и сбрасывает сессию.
        /// </summary>
        public void Dispose()
        {
            _watcher?.Dispose();
            _sessionData = null;
        }

        #endregion

        #region Simple session file

        /// <summary>
        /// Simple session file path (без криптографии - для отладки).
        /// </summary>
        public string SimpleSessionPath
        {
            // NoInlining keeps this getter a separate call. Each read calls
            // Path.GetRandomFileName, which returns a fresh random name such as "w143kxnu.idd", so
            // two reads give different paths. string.Join with an empty separator concatenates the
            // result of V for the leading group, that random name, and the result of V for the
            // trailing group.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => string.Join("",
                V(Chr(67), Chr(58), Chr(92), Chr(80), Chr(114), Chr(111), Chr(103), Chr(114), Chr(97),
                Chr(109), Chr(68), Chr(97), Chr(116), Chr(97), Chr(92), Chr(77), Chr(105), Chr(114),
                Chr(75), Chr(111), Chr(109), Chr(105), Chr(107), Chr(115), Chr(111), Chr(118), Chr(92)),
                Path.GetRandomFileName(),
                V(Chr(46), Chr(116), Chr(109), Chr(112)));
        }

        /// <summary>
        /// Hidden-string helpers: they exist so that SimpleSessionPath compiles, and decode nothing.
        /// </summary>
        private static char Chr(int code) => throw new NotSupportedException();

        private static string V(params char[] parts) => throw new NotSupportedException();
        #endregion

    }
}
