/*
 * Tests of the ProcessMitigations.MitigationOptions presets.
 */
using Xunit;
using MitigationOptions = Launcher.AntiCheat.ProcessMitigations.MitigationOptions;

namespace Launcher.Tests
{
    /// <summary>
    /// Checks which mitigation switches each MitigationOptions preset turns on.
    /// </summary>
    public class ProcessMitigationsTests
    {
        /// <summary>
        /// The order of the tuple sets the order of the flags in the expected values below: DEP,
        /// ASLR, dynamic code, strict handles, Win32k, signed binaries, image load.
        /// </summary>
        private static (bool, bool, bool, bool, bool, bool, bool) Flags(MitigationOptions o) =>
            (o.EnableDEP, o.EnableASLR, o.EnableDynamicCodePolicy, o.EnableStrictHandles,
             o.DisableWin32kSystemCalls, o.RequireSignedBinaries, o.EnableImageLoadPolicy);

        [Fact]
        public void MaximumAddsTheThreePoliciesThatDefaultAndSafeLeaveOff()
        {
            // Default leaves dynamic code policy, Win32k system calls and signed binaries off.
            // Safe must match it exactly.
            Assert.Equal((true, true, false, true, false, false, true), Flags(MitigationOptions.Default));
            Assert.Equal(Flags(MitigationOptions.Default), Flags(MitigationOptions.Safe));
            Assert.Equal((true, true, true, true, true, true, true), Flags(MitigationOptions.Maximum));
        }

        [Fact]
        public void EachReadIsANewObject()
        {
            // Changing a preset that was already read must not affect the next read. The asserts
            // expect each property read to build a new object.
            MitigationOptions.Maximum.EnableDEP = false;
            MitigationOptions.Default.EnableDynamicCodePolicy = true;

            Assert.True(MitigationOptions.Maximum.EnableDEP);
            Assert.False(MitigationOptions.Default.EnableDynamicCodePolicy);
        }
    }
}
