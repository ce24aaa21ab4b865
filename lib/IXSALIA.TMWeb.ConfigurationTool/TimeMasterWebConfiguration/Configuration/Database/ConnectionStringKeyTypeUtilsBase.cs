using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration.Database
{
    public static class ConnectionStringKeyTypeUtilsBase
    {
        /// <summary>
        /// Every known key type.
        /// </summary>
        public static IEnumerable<ConnectionStringKeyType> KeyTypes { get; } = EnumUtils.GetValues<ConnectionStringKeyType>().ToList();
    }
}
