/*
 * Reads the database connection settings from the shared configuration and fills the view model
 * with what can be learned about that SQL Server. This covers whether it is local and running, its
 * authentication mode and version compatibility, and whether the database and login exist and the
 * login owns the database. It also records whether the server can be administered through queries
 * and the result of a test connection with the configured connection string. The compatibility
 * query, the administration queries and the access test each have their own catch, so a failure
 * there sets that result and lets the later steps run. The create and edit commands run it again
 * after they change something.
 */
using System;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration.Database;
using IXSALIA.Utils.SqlServer;
using IXSALIA.Utils.SqlServer.Compatibility;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigureDatabaseConnection.Commands;

public class ImportSqlServerInformationBasedFullConfigurationCommand : BaseAsyncCommand
{
    private readonly ConfigureDatabaseConnectionViewModel viewModel;

    private static readonly ILogger logger = LoggingFactory.CreateLogger<ImportSqlServerInformationBasedFullConfigurationCommand>();

    private readonly FullConfiguration fullConfiguration;

    /// <summary>
    /// Static, so one tester instance is shared by every instance of this command.
    /// </summary>
    private static readonly SqlConnectionTester sqlConnectionTester = new SqlConnectionTester();

    public ImportSqlServerInformationBasedFullConfigurationCommand(ConfigureDatabaseConnectionViewModel configureDatabaseConnectionViewModel, FullConfiguration fullConfiguration)
    {
        viewModel = configureDatabaseConnectionViewModel;

        this.fullConfiguration = fullConfiguration;
    }

    public override async Task AsyncExecution(object parameter)
    {
        ConnectionStringConfiguration connectionStringConfiguration = fullConfiguration.DatabaseConfiguration.ConnectionStringConfiguration;

        // Set first because the SqlServerInstance below is built from SqlServerName.
        viewModel.SqlServerName = connectionStringConfiguration.DataSource;
        viewModel.IntegratedSecurity = connectionStringConfiguration.IntegratedSecurity;

        using (SqlServerInstance sqlServerInstance = new SqlServerInstance(viewModel.SqlServerName))
        {
            // Authentication mode and compatibility are read only for a local server that is
            // available; for a remote or stopped server this command leaves SqlServerAuthModeType
            // and CompatibilityOfConfiguredSqlServer at their earlier values.
            if (sqlServerInstance.IsLocalInstance)
            {
                if (sqlServerInstance.IsLocalSqlServerAvailable())
                {
                    viewModel.LocalSqlServerAvailability = LocalSqlServerAvailabilityType.Available;

                    viewModel.SqlServerAuthModeType = sqlServerInstance.GetAuthModeOfLocalSqlServer();

                    // Example: with IntegratedSecurity false and a Windows-only server the result
                    // is false, because SQL logins cannot sign in; with integrated security either
                    // mode matches.
                    viewModel.IsAuthModeMatchingConnectionString = connectionStringConfiguration.IntegratedSecurity || viewModel.SqlServerAuthModeType == SqlServerAuthModeType.SqlServerAndWindowsAuthenticationMode;

                    try
                    {
                        SqlServerInstanceDto sqlServerInstanceDto = sqlServerInstance.GetSqlServerInstanceInformation();

                        viewModel.CompatibilityOfConfiguredSqlServer = sqlServerInstanceDto.Compatibility;
                    }
                    catch (Exception e)
                    {
                        logger.Error("could not get SQL Server compatibility (SQL Server name = " + viewModel.SqlServerName + ")", e);

                        viewModel.CompatibilityOfConfiguredSqlServer = SqlServerVersionCompatibilityType.CheckFailed;
                    }
                }
                else
                {
                    viewModel.LocalSqlServerAvailability = LocalSqlServerAvailabilityType.NotAvailable;
                }
            }
            else
            {
                viewModel.LocalSqlServerAvailability = LocalSqlServerAvailabilityType.NotLocal;
            }

            try
            {
                await sqlServerInstance.ConnectAsync();

                // The database, login and ownership queries run only in mixed mode; otherwise this
                // run does not touch IsDatabaseExisting, IsUserExisting or the ownership flag.
                if (viewModel.SqlServerAuthModeType == SqlServerAuthModeType.SqlServerAndWindowsAuthenticationMode)
                {
                    string database = SqlServerInstanceNameUtils.GetInitialCatalogWithoutServerPrefix(connectionStringConfiguration.InitialCatalog);

                    viewModel.IsDatabaseExisting = await sqlServerInstance.IsDatabaseExistingAsync(database);

                    viewModel.IsUserExisting = await sqlServerInstance.IsLoginExistingAsync(connectionStringConfiguration.UserId);

                    // Ownership is queried only when both the database and the login exist;
                    // otherwise IsDatabaseOwnerMatchingUser keeps its earlier value.
                    if (viewModel.IsDatabaseExisting && viewModel.IsUserExisting)
                    {
                        viewModel.IsDatabaseOwnerMatchingUser = await sqlServerInstance.IsUserOwnerOfDatabaseAsync(database, connectionStringConfiguration.UserId);
                    }
                }

                // Reached only if connecting and every query above succeeded; a throw from any of
                // them goes to the catch and marks the server as not administrable.
                viewModel.SqlServerAdministrationStateType = SqlServerAdministrationStateType.CanBeAdministered;
            }
            catch (Exception e)
            {
                logger.Error("cannot interact with sql server via sql-queries", e);

                viewModel.SqlServerAdministrationStateType = SqlServerAdministrationStateType.CannotBeAdministered;
            }
        }

        AccessDatabaseTestResultType accessDatabaseTestResultType;

        try
        {
            // Runs after the instance is disposed and uses the full configured connection string,
            // so its result does not depend on whether the administration queries above succeeded.
            accessDatabaseTestResultType = await sqlConnectionTester.ExecuteAccessDatabaseTestAsync(connectionStringConfiguration.ConnectionString);
        }
        catch (Exception e)
        {
            logger.Error("unknown error occurred during access database test", e);

            accessDatabaseTestResultType = AccessDatabaseTestResultType.UnknownError;
        }

        viewModel.AccessDatabaseTestResult = accessDatabaseTestResultType;
    }
}
