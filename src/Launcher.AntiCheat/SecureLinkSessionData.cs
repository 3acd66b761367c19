namespace Launcher.AntiCheat
{
    /// <summary>
    /// Данные сессии для SecureLink.
    /// </summary>
    public class SecureLinkSessionData
    {
        /// <summary>
        /// Уникальный токен сессии.
        /// </summary>
        public string SessionToken { get; set; }

        /// <summary>
        /// HWID устройства.
        /// </summary>
        public string HWID { get; set; }

        /// <summary>
        /// PID процесса лаунчера.
        /// </summary>
        public int LauncherPid { get; set; }

        /// <summary>
        /// Время создания сессии (Unix timestamp ms).
        /// </summary>
        public long CreatedAt { get; set; }

        /// <summary>
        /// Версия лаунчера.
        /// </summary>
        public string LauncherVersion { get; set; }

        /// <summary>
        /// Подсказка для ключа шифрования (первые 8 байт hex).
        /// </summary>
        public string EncryptionKeyHint { get; set; }
    }
}
