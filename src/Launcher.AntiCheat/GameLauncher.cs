/*
 * Starts the game and ties it to the anti-cheat engine and a launcher IPC channel, raising
 * OnCheatDetected with a reason or OnGameExited when the game ends.
 */
using System;
using System.Diagnostics;
using System.IO.Pipes;
using Newtonsoft.Json;

namespace Launcher.AntiCheat
{
    /// <summary>
    /// Запускает игру и обеспечивает её защиту античитом
    /// </summary>
    public class GameLauncher
    {
        private readonly SecureLauncherIPC _ipc;
        private readonly AntiCheatEngine _antiCheat;
        /// <summary>
        /// Null until a game process has been started.
        /// </summary>
        private Process? _gameProcess;

        public event Action<string>? OnCheatDetected;
        public event Action? OnGameExited;
    }
}
