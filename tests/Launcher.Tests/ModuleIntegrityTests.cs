/*
 * Tests of ModuleIntegrity.VerifyCodeIntegrity on Linux, through the kernel32 stand-in in
 * stubs/kernel32: a live process's main module is an ELF image, not PE.
 */
using System;
using System.IO;
using Launcher.AntiCheat;
using Xunit;

namespace Launcher.Tests
{
    /// <summary>
    /// Runs VerifyCodeIntegrity on a live process and on a process id that does not exist. For a
    /// live process, the main module is an ELF image, so the DOS header check fails and prints its
    /// warning.
    /// </summary>
    public class ModuleIntegrityTests
    {
        /// <summary>
        /// Captures everything written to the console during the call. The finally block puts the
        /// console back even if VerifyCodeIntegrity throws, so later output goes to the real
        /// console again.
        /// </summary>
        private static (bool Result, string Output) Verify(int processId)
        {
            TextWriter original = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                return (new ModuleIntegrity().VerifyCodeIntegrity(processId), output.ToString());
            }
            finally
            {
                Console.SetOut(original);
            }
        }

        [Fact]
        public void OwnProcessIsReadAndItsElfImageFailsTheDosHeaderCheck()
        {
            var (result, output) = Verify(Environment.ProcessId);

            Assert.False(result);
            Assert.Contains("[!] Invalid DOS header", output);
        }

        [Fact]
        public void MissingProcessFailsBeforeAnyRead()
        {
            // int.MaxValue is used as a process id that should not exist. No "[!]" line in the
            // output shows the check failed before any header was read.
            var (result, output) = Verify(int.MaxValue);

            Assert.False(result);
            Assert.DoesNotContain("[!]", output);
        }
    }
}
