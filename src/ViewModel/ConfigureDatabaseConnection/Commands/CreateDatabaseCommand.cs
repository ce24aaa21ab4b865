/*
 * Creates the configured database on the SQL Server named in the view model and then refreshes the
 * view model's server information. The database name is the configuration's initial catalog with
 * any server prefix removed, and its owner is the configured user id. Any failure while connecting
 * or creating is logged and shown in an error box, and the refresh is skipped. After success the
 * import command re-reads server state, so flags such as database existence update before the
 * success message appears.
 */
using System;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration.Database;
using IXSALIA.Utils.SqlServer;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigureDatabaseConnection.Commands;

public class CreateDatabaseCommand : BaseAsyncCommand
{
    private readonly ConfigureDatabaseConnectionViewModel viewModel;

    private static readonly ILogger logger = LoggingFactory.CreateLogger<CreateDatabaseCommand>();

    private readonly FullConfiguration fullConfiguration;

    public CreateDatabaseCommand(ConfigureDatabaseConnectionViewModel configureDatabaseConnectionViewModel, FullConfiguration fullConfiguration)
    {
        viewModel = configureDatabaseConnectionViewModel;

        this.fullConfiguration = fullConfiguration;
    }

    public override async Task AsyncExecution(object parameter)
    {
        try
        {
            await CreateDatabase();
        }
        catch (Exception e)
        {
            logger.Error("cannot create database", e);

            MessageBoxUtils.ShowError(ConfigureDatabaseConnectionView.CouldNotCreateDatabase);

            return;
        }

        // Awaited before the message, so the refreshed state is already stored in the view model
        // when the information box is shown.
        await viewModel.ImportSqlServerInformationBasedFullConfigurationCommand.ExecuteAsync(null);

        MessageBoxUtils.ShowInformation(ConfigureDatabaseConnectionView.DatabaseWasCreatedSuccessfully);
    }

    private async Task CreateDatabase()
    {
        ConnectionStringConfiguration connectionStringConfiguration = fullConfiguration.DatabaseConfiguration.ConnectionStringConfiguration;

        string databaseName = SqlServerInstanceNameUtils.GetInitialCatalogWithoutServerPrefix(connectionStringConfiguration.InitialCatalog);

        string owner = connectionStringConfiguration.UserId;

        // The instance is disposed when the block ends, also when ConnectAsync or
        // CreateDatabaseAsync throws; that exception then reaches the catch in AsyncExecution.
        using (SqlServerInstance sqlServerInstance = new SqlServerInstance(viewModel.SqlServerName))
        {
            await sqlServerInstance.ConnectAsync();

            await sqlServerInstance.CreateDatabaseAsync(databaseName, owner);
        }
    }
}
