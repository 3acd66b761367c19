/*
 * Tests of EnvironmentChecker.EnvironmentStatus.HasCriticalConcerns.
 */
using Xunit;
using EnvironmentStatus = Launcher.AntiCheat.EnvironmentChecker.EnvironmentStatus;

namespace Launcher.Tests
{
    /// <summary>
    /// Shows which single EnvironmentStatus flag is enough to make HasCriticalConcerns true.
    /// </summary>
    public class EnvironmentCheckerTests
    {
        [Theory]
        [InlineData(nameof(EnvironmentStatus.HypervisorPresent), true)]
        [InlineData(nameof(EnvironmentStatus.TestSigningEnabled), true)]
        [InlineData(nameof(EnvironmentStatus.DebugModeEnabled), true)]
        [InlineData(nameof(EnvironmentStatus.IsVirtualMachine), true)]
        [InlineData(nameof(EnvironmentStatus.SecureBootEnabled), false)]
        [InlineData(nameof(EnvironmentStatus.DeviceGuardEnabled), false)]
        [InlineData(nameof(EnvironmentStatus.VbsEnabled), false)]
        public void OnlyHypervisorTestSigningDebugModeAndVmAreCritical(string flag, bool critical)
        {
            var status = new EnvironmentStatus();
            // Each case sets exactly one flag on a new status, so every flag is checked alone. For
            // example, SecureBootEnabled set to true leaves HasCriticalConcerns false. Because the
            // names come from nameof, renaming a property breaks the build instead of making
            // GetProperty return null.
            typeof(EnvironmentStatus).GetProperty(flag)!.SetValue(status, true);

            Assert.Equal(critical, status.HasCriticalConcerns);
        }
    }
}
