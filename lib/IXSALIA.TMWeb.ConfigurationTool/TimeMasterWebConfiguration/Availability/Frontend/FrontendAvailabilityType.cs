namespace IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Availability.Frontend
{
    public enum FrontendAvailabilityType
    {
        Unknown,
        OnlineAndComponent,
        Offline,
        OnlineButNotComponent,
        Timeout,
        InvalidCertificate
    }
}
