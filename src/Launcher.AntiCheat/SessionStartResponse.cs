namespace Launcher.AntiCheat
{
    /// <summary>
    /// Ответ на запрос о старте сессии.
    /// </summary>
    public class SessionStartResponse
    {
        /// <summary>
        /// ID новой сессии (UUID).
        /// </summary>
        public string SessionId { get; set; }

        /// <summary>
        /// ID игрока (если сессия привязана к авторизованному типу).
        /// </summary>
        public int? PlayerId { get; set; }
    }
}
