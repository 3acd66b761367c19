/*
 * Describes a session-start request: hardware id, launcher and OS versions, machine name and an
 * emulator flag.
 */
namespace Launcher.AntiCheat
{
    /// <summary>
    /// Запрос на начало новой сессии.
    /// </summary>
    public class SessionStartRequest
    {
        /// <summary>
        /// Only HWID is required by an initializer.
        /// </summary>
        public required string HWID { get; set; }
        public string LauncherVersion { get; set; }
        public string OSVersion { get; set; }
        public string MachineName { get; set; }
        public bool IsEmulator { get; set; }
    }
}
