using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration.Database
{
    /// <summary>
    /// Maps the key types to SqlClient's canonical key names, which ConnectionStringConfiguration
    /// enumerates.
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
            var match = keyNames.Where(entry => string.Equals(entry.Value, key, StringComparison.OrdinalIgnoreCase)).ToList();
            keyType = match.FirstOrDefault().Key;
            return match.Count == 1;
        }
    }
}
