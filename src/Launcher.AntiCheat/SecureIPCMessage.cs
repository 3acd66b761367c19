namespace Launcher.AntiCheat
{
    /// <summary>
    /// Сообщение между лаунчером и игрой через named pipes.
    /// </summary>
    public class SecureIPCMessage
    {
        /// <summary>
        /// Тип сообщения: auth, launch_game, check_status, shutdown, quit_game
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Токен аутентификации (обязателен для всех сообщений)
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// Временная метка для защиты от replay
        /// </summary>
        public long Timestamp { get; set; }

        /// <summary>
        /// Одноразовый номер (nonce) - защита от replay атак
        /// </summary>
        public string Nonce { get; set; }

        /// <summary>
        /// ID пользователя VK
        /// </summary>
        public int? UserId { get; set; }

        /// <summary>
        /// Имя пользователя
        /// </summary>
        public string? Username { get; set; }

        /// <summary>
        /// Зашифрованные данные
        /// </summary>
        public string? Data { get; set; }
    }

    /// <summary>
    /// Ответ от сервера.
    /// </summary>
    public class SecureIPCResponse
    {
        /// <summary>
        /// Успешна ли операция
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Сообщение об ошибке
        /// </summary>
        public string? Message { get; set; }

        /// <summary>
        /// Данные ответа
        /// </summary>
        public object? Data { get; set; }
    }
}
