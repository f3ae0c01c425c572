using MELSAVEL.Common.Models;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.SharedUI.ViewModels;
using Newtonsoft.Json.Linq;
using System;
using System.Data.SqlClient;

namespace MELSAVEL.Common.Integration.Dispense
{
    /// <summary>
    /// A dispense system reached through its SQL Server databases with the site settings and the
    /// login details the backend hands out (PHSettings.current.dispenseConnectionInfo).
    /// </summary>
    public interface ISqlDispenseProvider : IDispenseProvider
    {
        bool IsDispenseConnected();
        bool IsPOSConnected();
        ScriptData GetScriptData(string scriptNumber, bool requireMobile);
        CustomerViewModel GetCustomer(int customerID);
    }

    public abstract class SqlDispenseProvider<TSettings> : ISqlDispenseProvider where TSettings : SqlSiteSettings, new()
    {
        // Seconds to wait for a database before it counts as not connected.
        private const int ConnectTimeout = 3;
        private readonly IDispenseSettingsSerializer _serializer;

        protected SqlDispenseProvider(IDispenseSettingsSerializer serializer)
        {
            _serializer = serializer;
            var info = PHSettings.current?.dispenseConnectionInfo;
            // The stored settings belong to the configured provider only; the others start empty.
            UpdateSiteSettings(info != null && info.dispenseType == DispenseProviderID ? info.dispenseServiceSettingsJson : null);
        }

        public abstract DispenseProviderIDs DispenseProviderID { get; }

        public TSettings Settings { get; private set; }
        public IDispenseSiteSettings SiteSettings => Settings;

        /// <summary>
        /// Query for one script in the dispense database, taking @scriptNumber and @requireMobile
        /// and returning the columns of ScriptData by name.
        /// </summary>
        protected abstract string ScriptSql { get; }

        /// <summary>
        /// Query for one customer, taking @customerID and returning DispenseCustomerID, FirstName,
        /// LastName and Phone (the mobile number) by name.
        /// </summary>
        protected abstract string CustomerSql { get; }

        public void UpdateSiteSettings(string siteSettingsJson)
        {
            Settings = string.IsNullOrEmpty(siteSettingsJson) ? new TSettings() : (TSettings)_serializer.DeserializeSiteSettings(siteSettingsJson, typeof(TSettings));
        }

        public bool IsDispenseConnected() => CanConnect(Settings.DispenseDatabase);

        public bool IsPOSConnected() => !string.IsNullOrWhiteSpace(Settings.POSDatabase) && CanConnect(Settings.POSDatabase);

        /// <summary>
        /// Null when the script is not found, or (with requireMobile) its customer has no mobile
        /// number, or the database cannot be read.
        /// </summary>
        public ScriptData GetScriptData(string scriptNumber, bool requireMobile) =>
            QueryRow<ScriptData>(ScriptSql, "script", command =>
            {
                command.Parameters.AddWithValue("@scriptNumber", scriptNumber);
                command.Parameters.AddWithValue("@requireMobile", requireMobile);
            });

        /// <summary>The dispense record of a customer; null when not found or the database cannot be read.</summary>
        public CustomerViewModel GetCustomer(int customerID) =>
            QueryRow<CustomerViewModel>(CustomerSql, "customer", command => command.Parameters.AddWithValue("@customerID", customerID));

        private T QueryRow<T>(string sql, string what, Action<SqlCommand> setParameters) where T : class
        {
            if (!Settings.IsComplete) return null;
            try
            {
                using (var connection = new SqlConnection(ConnectionString(Settings.DispenseDatabase)))
                using (var command = new SqlCommand(sql, connection))
                {
                    setParameters(command);
                    connection.Open();
                    using (var reader = command.ExecuteReader())
                    {
                        if (!reader.Read()) return null;
                        var row = new JObject();
                        for (int i = 0; i < reader.FieldCount; i++)
                            row[reader.GetName(i)] = reader.IsDBNull(i) ? null : JToken.FromObject(reader.GetValue(i));
                        return row.ToObject<T>();
                    }
                }
            }
            catch (Exception ex)
            {
                AppLogger.Error($"{DispenseProviderID} {what} lookup failed: {ex.Message}");
                return null;
            }
        }

        private bool CanConnect(string database)
        {
            if (!Settings.IsComplete) return false;
            try
            {
                using (var connection = new SqlConnection(ConnectionString(database)))
                {
                    connection.Open();
                    return true;
                }
            }
            catch (Exception ex)
            {
                AppLogger.Error($"{DispenseProviderID} database {database} not connected: {ex.Message}");
                return false;
            }
        }

        private string ConnectionString(string database)
        {
            var login = PHSettings.current?.dispenseConnectionInfo?.CurrentLoginDetails;
            // A sandbox terminal signs in with the test password.
            var password = PHLocalSettings.RegistryLevel?.isSandbox == true ? login?.dbTestPass : login?.dbPass;
            return new SqlConnectionStringBuilder
            {
                DataSource = Settings.ServerName,
                InitialCatalog = database,
                UserID = login?.dbUser ?? string.Empty,
                Password = password ?? string.Empty,
                ConnectTimeout = ConnectTimeout
            }.ConnectionString;
        }
    }
}
