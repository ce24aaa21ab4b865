/*
 * Installation path kinds: setup, frontend and backend, numbered from one.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.SelectPaths
{
    public enum InstallationPathType
    {
        Setup = 1,
        Frontend = 2,
        Backend = 3
    }
}
