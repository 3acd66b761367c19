/*
 * Outcome of a WPE scan, which WpeDetector caches between scans. No line of this project reads a
 * member of it, so it has none.
 */
namespace Launcher.AntiCheat
{
    public class WpeScanResult
    {
    }
}
