/*
 * IIS feature activation states, including reading, read failure and enabled-but-needs-restart.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components
{
    public enum IisFeaturesActivationStateType
    {
        Enabled = 1,
        Disabled = 2,
        ReadingFeatureState = 3,
        CouldNotGetActivationState = 4,
        EnabledButRestartIsRequired = 5
    }
}
