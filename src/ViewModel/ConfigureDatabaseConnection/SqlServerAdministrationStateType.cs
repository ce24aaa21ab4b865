/*
 * Whether the SQL Server can be administered, cannot be, or is still pending.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigureDatabaseConnection
{
    public enum SqlServerAdministrationStateType
    {
        CanBeAdministered = 1,
        CannotBeAdministered = 2,
        Pending = 3
    }
}
