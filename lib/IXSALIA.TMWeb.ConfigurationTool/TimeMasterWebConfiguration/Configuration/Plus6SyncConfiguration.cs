namespace IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration
{
    public class Plus6SyncConfiguration
    {
        public bool IsPlus6SyncEnabled { get; set; }
    }
}
