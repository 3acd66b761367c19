/*
 * Talks to the game client over a local named pipe with a five-second limit. Replies are read with
 * System.Text.Json into IpcResponse, which holds a success flag, an optional message and an
 * untyped payload.
 */
using System.IO.Pipes;
using System.Text.Json;

namespace Launcher.AntiCheat
{
    /// <summary>
    /// Клиент IPC для связи античита с клиентом игры.
    /// Named pipe: \\.\pipe\WellaVoLauncher
    /// </summary>
    public static class GameClientIPC
    {
        private const string PIPE_NAME = "WellaVoLauncher";
        private const int TIMEOUT_MS = 5000;

        /// <summary>
        /// Ответ на команду античита.
        /// </summary>
        private class IpcResponse
        {
            public bool Succeeded { get; set; }
            public string? Message { get; set; }
            /// <summary>
            /// Deserialised as object, System.Text.Json yields a JsonElement here, so callers must
            /// convert it themselves.
            /// </summary>
            public object? Payload { get; set; }
        }
    }
}
