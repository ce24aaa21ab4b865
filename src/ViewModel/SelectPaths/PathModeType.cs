/*
 * Whether paths follow a setup installation or a manual one.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.SelectPaths
{
    public enum PathModeType
    {
        SetupInstalltion = 1,
        ManualInstalltion = 2
    }
}
