/*
 * Deployment mode for a site: none (zero, the default), new or existing.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.DeployTmWeb
{
    public enum SiteDeploymentModeType
    {
        None = 0,
        NewSite = 1,
        ExistingSite = 2
    }
}
