namespace Launcher.AntiCheat
{
    /// <summary>
    /// Подписанные данные с временной меткой и nonce.
    /// </summary>
    public class SignedPayload
    {
        /// <summary>
        /// Данные
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// Временная метка
        /// </summary>
        public long Timestamp { get; set; }

        /// <summary>
        /// Одноразовый номер (nonce)
        /// </summary>
        public string Nonce { get; set; }

        /// <summary>
        /// Подпись
        /// </summary>
        public string Signature { get; set; }
    }
}
