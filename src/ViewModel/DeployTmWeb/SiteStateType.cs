/*
 * Site running state, set from whether the IIS site is online.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.DeployTmWeb
{
    public enum SiteStateType
    {
        Started = 1,
        Stopped = 2
    }
}
