namespace IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Availability.Backend
{
    public enum BackendAvailabilityType
    {
        /// <summary>
        /// Default of a new BackendAvailabilityDto; BackendAvailabilityChecker never returns it.
        /// </summary>
        Unknown,
        Available,
        Unavailable,
        ReceiverAvailableButNotComponent,
        ServerCannotStart,
        Timeout,
        InvalidCertificate
    }
}
