using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common.OS;

namespace IXSALIA.Utils.SqlServer
{
    public static class SqlServerInformation
    {
        /// <summary>
        /// The instances installed on this machine: MACHINE for the default instance,
        /// MACHINE\INSTANCE for a named one.
        /// </summary>
        public static IEnumerable<string> GetLocalServers()
        {
            return SqlServerRegistry.GetInstanceNames()
                .Select(name => name == SqlServerRegistry.DefaultInstanceName ? Environment.MachineName : $"{Environment.MachineName}\\{name}")
                .ToList();
        }

        /// <summary>
        /// SQL Server Express for Windows Server, SQL Server Developer for a desktop Windows.
        /// </summary>
        public static Uri GetDownloadLinkForCurrentOs()
        {
            bool isDesktopOs;
            try
            {
                isDesktopOs = WindowsSystemInformation.GetCurrent().IsDesktopOs;
            }
            catch (Exception)
            {
                isDesktopOs = false;
            }

            return new Uri(isDesktopOs
                ? "https://www.microsoft.com/en-us/sql-server/sql-server-downloads"
                : "https://www.microsoft.com/en-us/download/details.aspx?id=101064");
        }
    }
}
