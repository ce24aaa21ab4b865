/*
 * Outcomes that StartIisManager returns instead of throwing.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.StartManager
{
    public enum StartIisManagerStatusType
    {
        Success,
        UnknownError,
        ExecutableNotFoundError,
        FeatureIsNotInstalled
    }
}
