using System;

namespace IXSALIA.Utils.SqlServer
{
    public static class SqlServerInstanceNameUtils
    {
        /// <summary>
        /// "SERVER\INSTANCE\Database" and "SERVER\Database" give "Database".
        /// </summary>
        public static string GetInitialCatalogWithoutServerPrefix(string initialCatalog)
        {
            return initialCatalog?.Substring(initialCatalog.LastIndexOf('\\') + 1);
        }

        /// <summary>
        /// True for a named instance on this machine, "MACHINE\INSTANCE".
        /// </summary>
        public static bool IsNameOfLocalSqlServerInstance(string dataSource)
        {
            int separator = dataSource?.IndexOf('\\') ?? -1;
            return separator > 0 && string.Equals(dataSource.Substring(0, separator), Environment.MachineName, StringComparison.OrdinalIgnoreCase);
        }
    }
}
