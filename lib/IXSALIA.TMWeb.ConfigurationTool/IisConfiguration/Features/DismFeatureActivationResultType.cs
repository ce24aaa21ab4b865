/*
 * Overall results of enabling the required features, as ActivateAllIisFeaturesAsync returns them.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Features
{
    public enum DismFeatureActivationResultType
    {
        Success,
        SuccessButRestartIsRequired,
        Fail,
        DismCouldNotBeInitialized
    }
}
