/*
 * Drives UpdaterService.RunUpdateProcess against the update the fixture's server offers. The
 * service's Launch, ExitHub and AskUser hooks are replaced, so nothing is started, the test
 * process does not exit and no question is shown. xUnit builds a new instance for each test, so
 * the constructor writes an installed version of 2.1.0 to the current user's registry before each
 * one. Dispose clears the served update and the ForceUpdate flag afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.Settings;
using Microsoft.Win32;
using Xunit;

namespace MELSAVEL.Tests.Backend
{
    /// <summary>UpdaterService.RunUpdateProcess: latest version from the stand-in, download, HaloPatch hand-over.</summary>
    [Collection("Backend")]
    public class UpdaterTests : IDisposable
    {
        private readonly BackendFixture backend;
        /// <summary>
        /// Set by the replaced hooks; launched stays null and exited false unless a hand-over
        /// happens.
        /// </summary>
        private ProcessStartInfo launched;
        private bool exited;

        public UpdaterTests(BackendFixture backend)
        {
            this.backend = backend;
            // The versions served below are compared with this installed version.
            using (var key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\CylaNex"))
                key.SetValue("Version", "2.1.0");
            UpdaterService.Launch = psi => launched = psi;
            UpdaterService.ExitHub = () => exited = true;
            UpdaterService.AskUser = question => true;
        }

        [Fact]
        public void NewerVersion_IsDownloaded_AndHandedToHaloPatchWithPidPathVersion()
        {
            // Arbitrary content; it only needs to come back byte for byte from the downloaded
            // file.
            var exe = new byte[] { 0x4D, 0x5A, 1, 2, 3 };
            backend.Server.ServeUpdate("2.2.0", exe);

            UpdaterService.RunUpdateProcess(false);

            Assert.NotNull(launched);
            Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HaloPatch.exe"), launched.FileName);
            var args = Regex.Matches(launched.Arguments, "\"([^\"]*)\"|(\\S+)");
            Assert.Equal(3, args.Count);
            Assert.Equal(Process.GetCurrentProcess().Id.ToString(), args[0].Value);
            Assert.Equal(exe, File.ReadAllBytes(args[1].Groups[1].Value));
            Assert.Equal("2.2.0", args[2].Groups[1].Value);
            Assert.True(exited);
        }

        [Theory]
        [InlineData("2.1.0", false, true, false)]   // not newer
        [InlineData("2.0.9", true, true, true)]     // not newer, but the ForceUpdate button
        [InlineData("3.0.0", false, false, false)]  // newer, the user declines
        public void HandOver_FollowsVersionForceAndAnswer(string latest, bool force, bool answer, bool expected)
        {
            backend.Server.ServeUpdate(latest, new byte[] { 1 });
            // Replaces the constructor's always-yes answer with this case's answer.
            UpdaterService.AskUser = question => answer;

            UpdaterService.RunUpdateProcess(false, force, false);

            // Starting the patcher and exiting the hub happen together or not at all.
            Assert.Equal(expected, launched != null);
            Assert.Equal(expected, exited);
            Assert.Equal(!answer, PHLocalSettings.RegistryLevel.ForceUpdate);   // a declined update keeps the Update button
        }

        public void Dispose()
        {
            backend.Server.ServeUpdate(null, null);
            PHLocalSettings.RegistryLevel.ForceUpdate = false;
        }
    }
}
