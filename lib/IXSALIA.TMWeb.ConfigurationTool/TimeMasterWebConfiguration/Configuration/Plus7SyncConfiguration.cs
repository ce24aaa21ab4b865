namespace IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration
{
    public class Plus7SyncConfiguration
    {
        public string ApiKey { get; set; }
    }
}
