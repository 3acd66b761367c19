/*
 * Tests of the Launcher.Core.Models wire format with Newtonsoft.Json.
 */
using Launcher.Core.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Launcher.Tests
{
    /// <summary>
    /// Checks the JSON key names and default values the models use with Newtonsoft.Json. Requests
    /// are written with camelCase keys, and the auth reply is read from snake_case keys.
    /// </summary>
    public class LauncherModelsTests
    {
        [Fact]
        public void RequestIsWrittenWithItsCamelCaseKeys()
        {
            var request = new LauncherAuthRequest { Username = "neo", HardwareId = "HW-1", RamSize = 16384, LauncherVersion = "1.0.3" };

            JObject json = JObject.Parse(JsonConvert.SerializeObject(request));

            Assert.Equal("neo", (string?)json["username"]);
            Assert.Equal("HW-1", (string?)json["hardwareId"]);
            Assert.Equal(16384, (int?)json["ramSize"]);
            Assert.Equal("1.0.3", (string?)json["launcherVersion"]);
            // The PascalCase key is missing from the output, which shows the key comes from a name
            // mapping and not from the property name.
            Assert.Null(json["HardwareId"]);
        }

        [Fact]
        public void AuthReplyIsReadFromItsSnakeCaseKeys()
        {
            // Error does not appear in this reply, so the assert below expects it to keep its null
            // default.
            const string reply = "{\"success\":true,\"session_token\":\"tok-9\",\"user_id\":42,\"nickname\":\"Neo\",\"hwid_new\":true,\"hwid_changed\":true}";

            var response = JsonConvert.DeserializeObject<LauncherAuthResponse>(reply)!;

            Assert.True(response.Success);
            Assert.Equal("tok-9", response.SessionToken);
            Assert.Equal(42, response.UserId);
            Assert.Equal("Neo", response.Nickname);
            Assert.True(response.HwidNew);
            Assert.True(response.HwidChanged);
            Assert.Null(response.Error);
        }

        [Fact]
        public void VersionReplyWithoutAllowedReadsAsNotAllowed()
        {
            // The reply has no "allowed" key, so Allowed keeps the bool default of false. Any
            // version reply that leaves the key out is therefore read as not allowed.
            var response = JsonConvert.DeserializeObject<VersionCheckResponse>("{\"minVersion\":\"2.1.0\",\"forceUpdate\":true}")!;

            Assert.False(response.Allowed);
            Assert.True(response.ForceUpdate);
            Assert.Equal("2.1.0", response.MinVersion);
        }
    }
}
