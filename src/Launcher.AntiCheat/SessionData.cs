namespace Launcher.AntiCheat
{
    /// <summary>
    /// Файл сессии для обмена с игрой.
    /// Защищён: session_id + HWID + digital signature от фальсификации.
    /// Файл зашифрован AES-256 с динамическим ключом.
    /// </summary>
    public class SessionData
    {
        /// <summary>
        /// Уникальный ID сессии (UUID v4, одноразовый).
        /// </summary>
        public string SessionId { get; set; }

        /// <summary>
        /// HWID устройства игрока.
        /// </summary>
        public string HWID { get; set; }

        /// <summary>
        /// Время создания сессии (Unix timestamp ms, UTC).
        /// </summary>
        public string CreatedAt { get; set; }

        /// <summary>
        /// Process ID лаунчера.
        /// </summary>
        public int LauncherPid { get; set; }

        /// <summary>
        /// DigitalSignature: HMAC-SHA256(sessionId + hwid + launcherPid).
        /// Защита от фальсификации файла.
        /// </summary>
        public string Signature { get; set; }

        /// <summary>
        /// User ID из VK (заполняется позже при аутентификации).
        /// </summary>
        public int? UserId { get; set; }

        /// <summary>
        /// Username из VK.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Время аутентификации (Unix timestamp ms).
        /// </summary>
        public string AuthTime { get; set; }

        /// <summary>
        /// Подпись аутентификации: HMAC-SHA256(userId + username + authTime).
        /// </summary>
        public string UserSignature { get; set; }
    }
}
