/*
 * Holds the backend base URL and the HttpClient used for the session API, and remembers the
 * current session id, which stays null until assigned and is exposed read-only.
 */
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;

namespace Launcher.AntiCheat
{
    /// <summary>
    /// Сервис работы с сессиями через бэкенд API.
    /// </summary>
    public class SessionService
    {
        #region Константы

        private readonly string _apiBaseUrl;
        private readonly HttpClient _httpClient;

        #endregion

        #region Поля

        private string? _currentSessionId;

        #endregion

        #region Свойства

        /// <summary>
        /// ID текущей сессии.
        /// </summary>
        public string? CurrentSessionId => _currentSessionId;

        #endregion
    }
}
