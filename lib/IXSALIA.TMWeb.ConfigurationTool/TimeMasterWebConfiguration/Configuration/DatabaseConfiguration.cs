using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration.Database;

namespace IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration
{
    public class DatabaseConfiguration
    {
        public ConnectionStringConfiguration ConnectionStringConfiguration { get; } = new ConnectionStringConfiguration();
    }
}
