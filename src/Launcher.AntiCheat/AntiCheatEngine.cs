/*
 * Anti-cheat engine that GameLauncher holds. No line of this project calls a member of it, so it
 * has none.
 */
namespace Launcher.AntiCheat
{
    public class AntiCheatEngine
    {
    }
}
