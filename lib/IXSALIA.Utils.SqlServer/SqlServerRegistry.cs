/*
 * Reads and writes the SQL Server keys below HKEY_LOCAL_MACHINE. The Instance Names\SQL key maps
 * each instance name to an instance id, and the instance's own settings lie below a key of that
 * id. A missing key gives an empty list or null rather than an exception.
 */
using System.Collections.Generic;
using Microsoft.Win32;

namespace IXSALIA.Utils.SqlServer
{
    /// <summary>
    /// The local instances' facts that SQL Server setup keeps in the registry.
    /// </summary>
    internal static class SqlServerRegistry
    {
        /// <summary>
        /// The name under which the default instance is listed; callers turn it into the bare
        /// machine name or the service name.
        /// </summary>
        public const string DefaultInstanceName = "MSSQLSERVER";

        private const string SqlServerKey = @"SOFTWARE\Microsoft\Microsoft SQL Server";

        public static IEnumerable<string> GetInstanceNames()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(SqlServerKey + @"\Instance Names\SQL"))
            {
                return key?.GetValueNames() ?? new string[0];
            }
        }

        /// <summary>
        /// The instance id, e.g. MSSQL15.SQLEXPRESS, or null when the instance is not installed.
        /// </summary>
        public static string GetInstanceId(string instanceName)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(SqlServerKey + @"\Instance Names\SQL"))
            {
                return key?.GetValue(instanceName) as string;
            }
        }

        public static object GetValue(string instanceId, string subKey, string name)
        {
            using (var key = Registry.LocalMachine.OpenSubKey($@"{SqlServerKey}\{instanceId}\{subKey}"))
            {
                return key?.GetValue(name);
            }
        }

        public static void SetValue(string instanceId, string subKey, string name, int value)
        {
            // CreateSubKey opens the key or creates it when absent, so the write does not depend
            // on the key already existing.
            using (var key = Registry.LocalMachine.CreateSubKey($@"{SqlServerKey}\{instanceId}\{subKey}"))
            {
                key.SetValue(name, value, RegistryValueKind.DWord);
            }
        }
    }
}
