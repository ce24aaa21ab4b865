/*
 * Whether a SQL Server is available locally, unavailable, or not local.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigureDatabaseConnection
{
    public enum LocalSqlServerAvailabilityType
    {
        Available = 1,
        NotAvailable = 2,
        NotLocal = 3
    }
}
