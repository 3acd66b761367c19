/*
 * Tests of Dispose on the launcher components that were never started.
 */
using System;
using Launcher.AntiCheat;
using Xunit;

namespace Launcher.Tests
{
    /// <summary>
    /// Checks that each listed component can be created with its parameterless constructor and
    /// disposed at once, before it is ever started, without throwing.
    /// </summary>
    public class DisposeTests
    {
        [Theory]
        [InlineData(typeof(ChildProcessProtection))]
        [InlineData(typeof(ContinuousScanner))]
        [InlineData(typeof(GameLinkServer))]
        [InlineData(typeof(GameMonitor))]
        [InlineData(typeof(IntegrityChecker))]
        [InlineData(typeof(SecureLauncherIPC))]
        [InlineData(typeof(SecureLink))]
        [InlineData(typeof(SecureTcpServer))]
        [InlineData(typeof(SessionFile))]
        public void NeverStartedComponentDisposesWithoutException(Type component)
        {
            // A type with no public parameterless constructor, or one that does not implement
            // IDisposable, fails here at creation or at the cast, not in Dispose.
            var disposable = (IDisposable)Activator.CreateInstance(component)!;

            disposable.Dispose();
        }
    }
}
