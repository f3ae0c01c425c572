/*
 * Copies the built HaloPatch.exe into a temporary install folder and runs it as a separate
 * process, the way the hub hands over an update. It checks the exit code, the swapped hub file,
 * HubVersion.txt and the registry Version value. xUnit creates a new instance for each test, so
 * each test gets its own folder and registry snapshot, and Dispose removes both.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace MELSAVEL.Tests.HaloPatch
{
    /// <summary>Runs the built HaloPatch.exe the way the hub hands an update over to it.</summary>
    public class HaloPatchTests : IDisposable
    {
        /// <summary>
        /// A GUID in the folder name keeps runs apart.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "halopatch-" + Guid.NewGuid().ToString("N"));
        private readonly string _install;
        private readonly SavedSettings _savedSettings = new SavedSettings();   // HaloPatch writes Version

        public HaloPatchTests()
        {
            _install = Path.Combine(_root, "install");
            Directory.CreateDirectory(_install);
            // The exe is copied from the test output folder, so it runs beside the hub file it
            // replaces.
            string built = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HaloPatch.exe");
            File.Copy(built, Path.Combine(_install, "HaloPatch.exe"));
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
            _savedSettings.Dispose();
        }

        private int RunPatch(params string[] args)
        {
            string exe = Path.Combine(_install, "HaloPatch.exe");
            // Under Mono the exe is started through "mono", with its path as the first argument.
            bool mono = Type.GetType("Mono.Runtime") != null;
            // Each argument is wrapped in quotes.
            var info = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                WorkingDirectory = _install
            };
            info.EnvironmentVariables.Remove("DISPLAY");
            using (var p = Process.Start(info))
            {
                // The run fails if HaloPatch takes longer than 60 seconds.
                Assert.True(p.WaitForExit(60000), "HaloPatch did not finish");
                return p.ExitCode;
            }
        }

        /// <summary>
        /// Returns the id of a short process that has already exited.
        /// </summary>
        private static int EndedProcessId()
        {
            bool mono = Type.GetType("Mono.Runtime") != null;
            using (var p = Process.Start(new ProcessStartInfo(mono ? "true" : "cmd.exe", mono ? "" : "/c exit") { UseShellExecute = false }))
            {
                p.WaitForExit();
                return p.Id;
            }
        }

        [Fact]
        public void Swaps_the_hub_exe_and_records_the_version()
        {
            File.WriteAllText(Path.Combine(_install, "ZalroTroHub.exe"), "old hub");
            string download = Path.Combine(_root, "download.exe");
            File.WriteAllText(download, "new hub");

            // The arguments are a process id, the downloaded file and the version, and exit code 0
            // means the swap succeeded.
            Assert.Equal(0, RunPatch(EndedProcessId().ToString(), download, "9.8.7"));

            Assert.Equal("new hub", File.ReadAllText(Path.Combine(_install, "ZalroTroHub.exe")));
            // No archive copy of the old hub is left behind.
            Assert.False(File.Exists(Path.Combine(_install, "ZalroTroHub_archive.exe")));
            Assert.Equal("9.8.7", File.ReadAllText(Path.Combine(_install, "HubVersion.txt")).Trim());
            using (var key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\CylaNex"))
                Assert.Equal("9.8.7", key.GetValue("Version"));
        }

        [Fact]
        public void Refuses_bad_arguments_and_missing_files()
        {
            string download = Path.Combine(_root, "download.exe");
            // Missing the version gives 1, and a pid that is not a number gives 2. A download that
            // does not exist gives 4. With the download present, the same arguments give 5, and
            // the download is left in place.
            Assert.Equal(1, RunPatch("1", download));
            Assert.Equal(2, RunPatch("not-a-pid", download, "1.0"));
            Assert.Equal(4, RunPatch("1", download, "1.0"));
            File.WriteAllText(download, "new hub");
            Assert.Equal(5, RunPatch("1", download, "1.0"));
            Assert.True(File.Exists(download));
        }
    }
}
