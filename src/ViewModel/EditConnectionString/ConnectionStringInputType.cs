/*
 * Whether a connection string uses default input or is entered directly.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.EditConnectionString
{
    public enum ConnectionStringInputType
    {
        Default = 1,
        Direct = 2
    }
}
