/*
 * Plain data classes that Newtonsoft.Json maps to and from the server's JSON. Each property is
 * tied to an exact key by JsonProperty, so renaming a property is harmless, but editing a key
 * string changes the wire format. Request keys are camelCase, while responses mix snake_case such
 * as session_token with camelCase such as forceUpdate. The three device-reporting requests share
 * one set of hardware fields and differ only in which of them they carry. No class validates
 * anything.
 */
using Newtonsoft.Json;

namespace Launcher.Core.Models
{
    /// <summary>
    /// All fields are nullable and the dates stay raw strings, so parsing them and handling a
    /// missing title or cover is left to whoever reads this object.
    /// </summary>
    public class WebNewsItem
    {
        /// <summary>
        /// An absent id key leaves Id at 0, which looks the same as a real id of 0.
        /// </summary>
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("title")] public string? Title { get; set; }
        [JsonProperty("content")] public string? Content { get; set; }
        [JsonProperty("excerpt")] public string? Excerpt { get; set; }
        [JsonProperty("cover_image")] public string? CoverImage { get; set; }
        [JsonProperty("category")] public string? Category { get; set; }
        [JsonProperty("author")] public string? Author { get; set; }
        [JsonProperty("publication_date")] public string? PublicationDate { get; set; }
        [JsonProperty("created_at")] public string? CreatedAt { get; set; }
    }

    public class VersionCheckResponse
    {
        /// <summary>
        /// Allowed and ForceUpdate fall back to false when their keys are missing, so a reply
        /// without allowed reads as a refusal.
        /// </summary>
        [JsonProperty("allowed")] public bool Allowed { get; set; }
        [JsonProperty("minVersion")] public string? MinVersion { get; set; }
        [JsonProperty("message")] public string? Message { get; set; }
        [JsonProperty("forceUpdate")] public bool ForceUpdate { get; set; }
    }

    // --- LAUNCHER AUTH ---

    public class LauncherAuthRequest
    {
        [JsonProperty("username")] public string? Username { get; set; }
        [JsonProperty("password")] public string? Password { get; set; }
        /// <summary>
        /// The login credentials travel in the same body as the device details.
        /// </summary>
        [JsonProperty("hardwareId")] public string? HardwareId { get; set; }
        [JsonProperty("osName")] public string? OsName { get; set; }
        [JsonProperty("osVersion")] public string? OsVersion { get; set; }
        [JsonProperty("cpuInfo")] public string? CpuInfo { get; set; }
        [JsonProperty("gpuInfo")] public string? GpuInfo { get; set; }
        /// <summary>
        /// Being nullable lets an unknown memory size be sent as null rather than a misleading 0.
        /// </summary>
        [JsonProperty("ramSize")] public int? RamSize { get; set; }
        [JsonProperty("diskSerial")] public string? DiskSerial { get; set; }
        [JsonProperty("macAddress")] public string? MacAddress { get; set; }
        [JsonProperty("launcherVersion")] public string? LauncherVersion { get; set; }
        [JsonProperty("clientVersion")] public string? ClientVersion { get; set; }
    }

    public class LauncherAuthResponse
    {
        [JsonProperty("success")] public bool Success { get; set; }
        /// <summary>
        /// SessionToken and UserId are nullable because a failed login can leave them out; Success
        /// and Error tell the two cases apart.
        /// </summary>
        [JsonProperty("session_token")] public string? SessionToken { get; set; }
        [JsonProperty("user_id")] public int? UserId { get; set; }
        [JsonProperty("nickname")] public string? Nickname { get; set; }
        [JsonProperty("hwid_new")] public bool HwidNew { get; set; }        // Yeni HWID
        [JsonProperty("hwid_changed")] public bool HwidChanged { get; set; } // HWID değişti
        [JsonProperty("error")] public string? Error { get; set; }
    }

    // --- LAUNCHER BAŞLATMA ONAYI ---

    public class LauncherStartRequest
    {
        /// <summary>
        /// Carries the same device keys as LauncherAuthRequest, but without username and password.
        /// </summary>
        [JsonProperty("hardwareId")] public string? HardwareId { get; set; }
        [JsonProperty("osName")] public string? OsName { get; set; }
        [JsonProperty("osVersion")] public string? OsVersion { get; set; }
        [JsonProperty("cpuInfo")] public string? CpuInfo { get; set; }
        [JsonProperty("gpuInfo")] public string? GpuInfo { get; set; }
        [JsonProperty("ramSize")] public int? RamSize { get; set; }
        [JsonProperty("diskSerial")] public string? DiskSerial { get; set; }
        [JsonProperty("macAddress")] public string? MacAddress { get; set; }
        [JsonProperty("launcherVersion")] public string? LauncherVersion { get; set; }
        [JsonProperty("clientVersion")] public string? ClientVersion { get; set; }
    }

    // --- LAUNCHER BAŞLATMA ONAY YANITI ---

    public class LauncherStartResponse
    {
        /// <summary>
        /// Uses the same success, session_token and error keys as LauncherAuthResponse, so one
        /// reply could fill either class.
        /// </summary>
        [JsonProperty("success")] public bool Success { get; set; }
        [JsonProperty("session_token")] public string? SessionToken { get; set; }
        [JsonProperty("error")] public string? Error { get; set; }
    }

    // --- LAUNCHER BAŞLATMA ---

    public class LauncherStartupRequest
    {
        /// <summary>
        /// Sends fewer fields than LauncherStartRequest: it has no diskSerial or clientVersion
        /// keys.
        /// </summary>
        [JsonProperty("hardwareId")] public string? HardwareId { get; set; }
        [JsonProperty("osName")] public string? OsName { get; set; }
        [JsonProperty("osVersion")] public string? OsVersion { get; set; }
        [JsonProperty("cpuInfo")] public string? CpuInfo { get; set; }
        [JsonProperty("gpuInfo")] public string? GpuInfo { get; set; }
        [JsonProperty("ramSize")] public int? RamSize { get; set; }
        [JsonProperty("macAddress")] public string? MacAddress { get; set; }
        [JsonProperty("launcherVersion")] public string? LauncherVersion { get; set; }
    }
}
