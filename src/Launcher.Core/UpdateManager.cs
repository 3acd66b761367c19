/*
 * Holds an ApiClient, a version string and a target directory, all readonly and so assigned only
 * during construction.
 */
using System.IO.Compression;
using System.Net.Http;
using Launcher.Core.Models;
using Newtonsoft.Json;
using System.Security.Cryptography;

namespace Launcher.Core
{
    public class UpdateManager
    {
        private readonly ApiClient _apiClient;
        private readonly string _appVersion;
        private readonly string _targetDir;
    }
}
