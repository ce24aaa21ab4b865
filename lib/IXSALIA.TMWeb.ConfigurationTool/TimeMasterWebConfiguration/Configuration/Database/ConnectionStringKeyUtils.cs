using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration.Database
{
    /// <summary>
    /// Maps the key types to SqlClient's canonical key names; synonyms such as "Server" or "UID"
    /// are read as their canonical key.
    /// </summary>
    public static class ConnectionStringKeyUtils
    {
        private static readonly IDictionary<ConnectionStringKeyType, string> keyNames = new Dictionary<ConnectionStringKeyType, string>
        {
            [ConnectionStringKeyType.DataSource] = "Data Source",
            [ConnectionStringKeyType.InitialCatalog] = "Initial Catalog",
            [ConnectionStringKeyType.IntegratedSecurity] = "Integrated Security",
            [ConnectionStringKeyType.UserId] = "User ID",
            [ConnectionStringKeyType.Password] = "Password",
        };

        public static string ToString(ConnectionStringKeyType key)
        {
            return keyNames[key];
        }

        /// <summary>
        /// Throws an ArgumentException for a key that no key type stands for.
        /// </summary>
        public static ConnectionStringKeyType FromString(string key)
        {
            return TryFromString(key, out var keyType) ? keyType : throw new ArgumentException($"unknown connection string key {key}");
        }

        public static bool TryFromString(string key, out ConnectionStringKeyType keyType)
        {
            var canonicalName = GetCanonicalName(key);
            var match = keyNames.Where(entry => string.Equals(entry.Value, canonicalName, StringComparison.OrdinalIgnoreCase)).ToList();
            keyType = match.FirstOrDefault().Key;
            return match.Count == 1;
        }

        /// <summary>
        /// The canonical name of a key SqlClient knows, else the key itself.
        /// </summary>
        public static string GetCanonicalName(string key)
        {
            try
            {
                var builder = new SqlConnectionStringBuilder { ConnectionString = $"{key}=x" };
                return builder.Keys.Cast<string>().FirstOrDefault(builder.ShouldSerialize) ?? key;
            }
            catch (Exception)
            {
                return key;
            }
        }
    }
}
