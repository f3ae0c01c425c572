/*
 * Exercises the registry-backed settings, the account token store and file logging against the
 * real user key and log folder. Each test first snapshots the key with SavedSettings and restores
 * it in finally, so values written and accounts added are removed afterwards. The logging test
 * also saves the text of both log files and writes it back. Because AccountContext and
 * PHLocalSettings are static, the account test reinitialises the context from the restored store
 * at the end.
 */
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.Settings;
using MELSAVEL.Suite.Logging;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace MELSAVEL.Tests.Foundations
{
    /// <summary>
    /// Tests on the real HKCU\SOFTWARE\CylaNex key and log folder; each puts back what it changed.
    /// They share state, so they run one after another.
    /// </summary>
    [Collection("CylaNex registry")]
    public class SettingsAndAccountsTests
    {
        private const string KeyPath = @"SOFTWARE\CylaNex";

        private static object ReadRaw(string name)
        {
            // The null-conditional returns null when the key does not exist.
            using (var key = Registry.CurrentUser.OpenSubKey(KeyPath)) return key?.GetValue(name);
        }

        private static void Delete(string name)
        {
            // CreateSubKey makes sure the key exists, and false stops DeleteValue from throwing
            // when the value is absent.
            using (var key = Registry.CurrentUser.CreateSubKey(KeyPath)) key.DeleteValue(name, false);
        }

        [Fact]
        public void SettingsAreWrittenToTheRegistryAndReadBack()
        {
            var saved = new SavedSettings();
            var settings = PHLocalSettings.RegistryLevel;
            int raised = 0;
            Action handler = () => raised++;
            settings.ForceUpdateChanged += handler;
            try
            {
                // Deleting the values first makes the getters fall back to their defaults.
                foreach (var n in new[] { "StartupApp", "isLowRes", "ForceUpdate", "ApiBaseUrl" }) Delete(n);
                Assert.Equal(AppNames.Hub, settings.StartupApp);
                Assert.Equal("http://localhost:5080/", settings.ApiBaseUrl);

                settings.StartupApp = AppNames.DocLink;
                settings.isLowRes = true;
                // The enum is stored as its name string.
                Assert.Equal("DocLink", ReadRaw("StartupApp"));
                Assert.Equal(AppNames.DocLink, settings.StartupApp);
                Assert.True(settings.isLowRes);

                settings.ForceUpdate = true;
                // Setting the same value a second time raises no event, so the count stays at 1.
                settings.ForceUpdate = true;
                Assert.True(settings.ForceUpdate);
                Assert.Equal(1, raised);
                settings.ForceUpdate = false;
                // Changing the value back does raise the event, giving 2.
                Assert.Equal(2, raised);
            }
            finally
            {
                // The handler is detached because the settings object is shared statically.
                settings.ForceUpdateChanged -= handler;
                saved.Dispose();
            }
        }

        [Fact]
        public void TokenStoreKeepsAccountsSwitchesDefaultsAndRemoves()
        {
            var saved = new SavedSettings();
            // GUID-based keys cannot clash with accounts that really exist on the machine.
            string a = "test-" + Guid.NewGuid().ToString("N"), b = "test-" + Guid.NewGuid().ToString("N");
            try
            {
                AccountContext.SaveAccount(a, "Alpha Pharmacy", "refresh-a", true);
                AccountContext.SaveAccount(b, "Beta Pharmacy", "refresh-b", true);
                // An account saved with false becomes current, yet ListAll leaves it out.
                AccountContext.SaveAccount("not-kept", "Gamma", "refresh-g", false);
                Assert.Equal("not-kept", AccountContext.CurrentAccountKey);
                var keys = AccountContext.ListAll().Select(r => r.AccountKey).ToList();
                Assert.Contains(a, keys);
                Assert.Contains(b, keys);
                Assert.DoesNotContain("not-kept", keys);

                AccountContext.SwitchActiveByKey(a);
                Assert.Equal("Alpha Pharmacy", AccountContext.CurrentChemistName);
                Assert.Equal("refresh-a", AccountContext.CurrentRefreshToken);

                AccountContext.SetDefaultByKey(b);
                Assert.Equal(b, AccountContext.GetDefaultKey());
                // Reinitialising picks the default account, not the account that was last switched
                // to.
                AccountContext.InitializeFromStore();
                Assert.Equal(b, AccountContext.CurrentAccountKey);
                Assert.Equal("refresh-b", AccountContext.CurrentRefreshToken);

                AccountContext.RemoveByKey(b);
                // Removing the default account also clears the default key.
                Assert.Null(AccountContext.GetDefaultKey());
                Assert.DoesNotContain(AccountContext.ListAll(), r => r.AccountKey == b);
                Assert.Throws<ArgumentException>(() => AccountContext.SwitchActiveByKey(b));
            }
            finally
            {
                saved.Dispose();
                // After the registry is restored, this brings the static context back in line with
                // it.
                AccountContext.InitializeFromStore();
            }
        }

        [Fact]
        public void AppLoggerWritesTheFilesSystemLoggingOpens()
        {
            var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Pharmacy Halo");
            string systemLog = Path.Combine(dir, "SystemLog.txt"), errorLog = Path.Combine(dir, "ErrorLog.txt");
            // SetupLogging runs first, because the next line reads both log files.
            SystemLogging.SetupLogging();
            string savedSystem = File.ReadAllText(systemLog), savedError = File.ReadAllText(errorLog);
            var saved = new SavedSettings();
            // A unique mark ties each assertion to lines written by this run only.
            var mark = Guid.NewGuid().ToString("N");
            try
            {
                // With logging disabled, info is dropped while warnings and errors are still
                // written.
                PHLocalSettings.RegistryLevel.EnableLogging = false;
                AppLogger.Info("info-off " + mark);
                AppLogger.Warning("warning " + mark);
                AppLogger.Error("error " + mark);
                PHLocalSettings.RegistryLevel.EnableLogging = true;
                AppLogger.Info("info-on " + mark);

                var system = File.ReadAllText(systemLog);
                var error = File.ReadAllText(errorLog);
                Assert.DoesNotContain("info-off " + mark, system);
                Assert.Contains("[WARNING] warning " + mark, system);
                Assert.Contains("[ERROR] error " + mark, system);
                Assert.Contains("[INFO] info-on " + mark, system);
                // The error log receives errors only, not warnings.
                Assert.Contains("error " + mark, error);
                Assert.DoesNotContain("warning " + mark, error);
            }
            finally
            {
                File.WriteAllText(systemLog, savedSystem);
                File.WriteAllText(errorLog, savedError);
                saved.Dispose();
            }
        }
    }
}
