namespace Launcher.AntiCheat
{
    /// <summary>
    /// Сообщение между лаунчером и игрой с HMAC-SHA256 подписью и шифрованием AES.
    /// Защищает от replay атак.
    /// </summary>
    public class SignedMessage
    {
        /// <summary>
        /// Тип сообщения: status, auth, log, etc.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Токен сессии (одноразовый)
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// Временная метка (защита от replay)
        /// </summary>
        public long Timestamp { get; set; }

        /// <summary>
        /// Зашифрованные данные (AES-256-CBC, Base64)
        /// </summary>
        public string Payload { get; set; }

        /// <summary>
        /// HMAC-SHA256 подпись (Base64)
        /// </summary>
        public string Signature { get; set; }
    }

    /// <summary>
    /// Ответ от сервера с подписью.
    /// </summary>
    public class SignedResponse
    {
        /// <summary>
        /// Временная метка
        /// </summary>
        public long Timestamp { get; set; }

        /// <summary>
        /// Зашифрованные данные
        /// </summary>
        public string Payload { get; set; }

        /// <summary>
        /// HMAC-SHA256 подпись
        /// </summary>
        public string Signature { get; set; }
    }
}
