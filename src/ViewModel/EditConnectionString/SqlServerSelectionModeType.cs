/*
 * SQL Server chosen from local instances or selected manually.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.EditConnectionString
{
    public enum SqlServerSelectionModeType
    {
        SelectLocalInstance = 1,
        ManualSelection = 2
    }
}
