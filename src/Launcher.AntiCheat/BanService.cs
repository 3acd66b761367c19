/*
 * Ban service that ContinuousScanner, GameMonitor, GameLinkServer, SecureLauncherIPC, SecureLink
 * and SessionFile hold as a dependency. No line of this project calls a member of it, so it has
 * none.
 */
namespace Launcher.AntiCheat
{
    public class BanService
    {
    }
}
