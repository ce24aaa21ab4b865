namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components
{
    /// <summary>
    /// Availability states of a component, valued 1 to 8, so the default value zero matches no
    /// member.
    /// </summary>
    public enum ComponentAvailabilityType
    {
        Available = 1,
        Unavailable = 2,
        Unknown = 3,
        Discovering = 4,
        ReceiverAvailableButNotComponent = 5,
        ServerCannotStart = 6,
        Timeout = 7,
        InvalidCertificate = 8
    }
}
