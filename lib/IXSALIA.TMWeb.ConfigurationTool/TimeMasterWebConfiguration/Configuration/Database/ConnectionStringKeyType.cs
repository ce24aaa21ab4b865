namespace IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration.Database
{
    public enum ConnectionStringKeyType
    {
        DataSource,
        InitialCatalog,
        IntegratedSecurity,
        UserId,
        Password
    }
}
