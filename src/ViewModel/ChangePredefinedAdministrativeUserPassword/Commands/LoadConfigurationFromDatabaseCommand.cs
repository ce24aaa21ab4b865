/*
 * Checks that the configured SQL Server database can be used for recovery, then loads into the
 * view model whether the predefined administrative user exists and, if it does, its name. The
 * connection data comes from the FullConfiguration resolved from the Unity container. The initial
 * catalog is stripped of its server prefix and then used both to open the instance and to test
 * that the database exists. The checks run in a fixed order: connect, database exists, recovery
 * available. The first check that fails logs the problem, shows its own error message, closes the
 * window and skips the rest. Any other exception ends in a generic error and also closes the
 * window.
 */
using System.Threading.Tasks;
using System.Windows;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.SqlServerConfiguration.TimemasterWeb;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;
using IXSALIA.TMWeb.ConfigurationTool.UnityConfiguration;
using IXSALIA.Utils.SqlServer;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ChangePredefinedAdministrativeUserPassword.Commands
{
    public class LoadConfigurationFromDatabaseCommand : BaseAsyncCommand
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<LoadConfigurationFromDatabaseCommand>();

        private readonly ChangePredefinedAdministrativeUserPasswordViewModel viewModel;

        public LoadConfigurationFromDatabaseCommand(ChangePredefinedAdministrativeUserPasswordViewModel changePredefinedAdministrativeUserPasswordViewModel)
        {
            viewModel = changePredefinedAdministrativeUserPasswordViewModel;
        }

        public override async Task AsyncExecution(object parameter)
        {
            try
            {
                // Resolved again on every execution instead of being held in a field.
                FullConfiguration configuration = UnityConfig.Resolve<FullConfiguration>();

                var connectionStringConfiguration = configuration.DatabaseConfiguration.ConnectionStringConfiguration;
                string initialCatalogWithoutServerPrefix = SqlServerInstanceNameUtils.GetInitialCatalogWithoutServerPrefix(connectionStringConfiguration.InitialCatalog);

                // The using block disposes the instance on every exit, including the early returns
                // after a failed check.
                using (TmWebSqlServerInstance sqlServerInstance = new TmWebSqlServerInstance(connectionStringConfiguration.DataSource, initialCatalogWithoutServerPrefix))
                {
                    // A connection failure gets its own message here instead of falling through to
                    // the generic message of the outer catch.
                    try
                    {
                        await sqlServerInstance.ConnectAsync();
                    }
                    catch (System.Exception exception)
                    {
                        logger.Error("The database server is not available.", exception);
                        MessageBoxUtils.ShowError(PcSoftware.Properties.ChangePredefinedAdministrativeUserPasswordWindow.ErrorDatabaseServerNotAvailable);
                        CloseWindow();
                        return;
                    }

                    bool isDatabaseExisting = await sqlServerInstance.IsDatabaseExistingAsync(initialCatalogWithoutServerPrefix);
                    if (!isDatabaseExisting)
                    {
                        logger.Error("The database is not existing.");
                        MessageBoxUtils.ShowError(PcSoftware.Properties.ChangePredefinedAdministrativeUserPasswordWindow.ErrorDatabaseIsNotExisting);
                        CloseWindow();
                        return;
                    }

                    // A false result is reported as a wrong migration state and ends the load
                    // before the user state is read.
                    bool isRecoveryAvailable = await sqlServerInstance.IsRecoveryAvailableAsync();
                    if (!isRecoveryAvailable)
                    {
                        logger.Error("The database has not the correct migration. The database has to be migrated.");
                        MessageBoxUtils.ShowError(PcSoftware.Properties.ChangePredefinedAdministrativeUserPasswordWindow.ErrorDatabaseHasWrongMigrationState);
                        CloseWindow();
                        return;
                    }

                    bool isPredefinedAdministrativeUserExisting = await sqlServerInstance.IsPredefinedAdministrativeUserExistingAsync();
                    // The flag is set before the name is queried, so if that query throws, the
                    // flag already matches the database while the outer catch closes the window.
                    viewModel.IsPredefinedAdministrativeUserExisting = isPredefinedAdministrativeUserExisting;
                    // The name is only loaded for an existing user; otherwise
                    // PredefinedAdministrativeUserName keeps whatever value it already had.
                    if (isPredefinedAdministrativeUserExisting)
                        viewModel.PredefinedAdministrativeUserName = await sqlServerInstance.GetPredefinedAdministrativeUserNameAsync();
                }
            }
            catch (System.Exception exception)
            {
                logger.Error("Cannot load configuration from database.", exception);
                MessageBoxUtils.ShowError(PcSoftware.Properties.ChangePredefinedAdministrativeUserPasswordWindow.ErrorCannotLoadConfigurationFromDatabase);
                CloseWindow();
            }
        }

        /// <summary>
        /// Invoke runs the close on the UI thread and blocks until it is done, whatever thread this
        /// continuation is running on.
        /// </summary>
        private void CloseWindow()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                viewModel.CloseWindowCommand.Execute(null);
            });
        }
    }
}
