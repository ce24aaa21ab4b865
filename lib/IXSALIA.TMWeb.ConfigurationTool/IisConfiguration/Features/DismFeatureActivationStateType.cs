/*
 * A feature's state as parsed from dism output; Error also covers unknown text and failed runs.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Features
{
    public enum DismFeatureActivationStateType
    {
        Enabled,
        Disabled,
        DisabledWithPayloadRemoved,
        Error,
        EnabledWithPendingRestart
    }
}
