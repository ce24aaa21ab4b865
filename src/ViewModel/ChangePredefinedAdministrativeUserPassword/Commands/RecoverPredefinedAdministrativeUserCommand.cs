/*
 * Writes recovery entries for the predefined administrative user into the configured database. It
 * always passes the password from the view model, and passes the name as well only when no such
 * user exists yet. It repeats the connection setup of the load command: configuration from the
 * Unity container, catalog stripped of its server prefix, connect, then check that the database
 * exists. On success it shows an information message followed by a warning that a restart is
 * required. The finally block closes the window in every case, so each opening of the window
 * allows one attempt.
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
    public class RecoverPredefinedAdministrativeUserCommand : BaseAsyncCommand
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<RecoverPredefinedAdministrativeUserCommand>();

        private readonly ChangePredefinedAdministrativeUserPasswordViewModel viewModel;

        public RecoverPredefinedAdministrativeUserCommand(ChangePredefinedAdministrativeUserPasswordViewModel viewModel)
        {
            this.viewModel = viewModel;
        }

        public override async Task AsyncExecution(object parameter)
        {
            try
            {
                FullConfiguration configuration = UnityConfig.Resolve<FullConfiguration>();

                var connectionStringConfiguration = configuration.DatabaseConfiguration.ConnectionStringConfiguration;
                string initialCatalogWithoutServerPrefix = SqlServerInstanceNameUtils.GetInitialCatalogWithoutServerPrefix(connectionStringConfiguration.InitialCatalog);
                using (TmWebSqlServerInstance sqlServerInstance = new TmWebSqlServerInstance(connectionStringConfiguration.DataSource, initialCatalogWithoutServerPrefix))
                {
                    // Unlike in the load command, a connection failure has no message of its own
                    // here; it reaches the outer catch and shows the generic recovery error.
                    await sqlServerInstance.ConnectAsync();

                    bool isDatabaseExisting = await sqlServerInstance.IsDatabaseExistingAsync(initialCatalogWithoutServerPrefix);
                    if (!isDatabaseExisting)
                    {
                        logger.Error("The database configuration is not valid. Cannot load configuration.");
                        MessageBoxUtils.ShowError(PcSoftware.Properties.ChangePredefinedAdministrativeUserPasswordWindow.ErrorDatabaseIsNotExisting);
                        CloseWindow();
                        return;
                    }

                    // When the user exists, the name argument is null. Only when it does not exist
                    // is PredefinedAdministrativeUserName passed, and the load command never fills
                    // that property in this case.
                    if (viewModel.IsPredefinedAdministrativeUserExisting)
                    {
                        await sqlServerInstance.CreateRecoveryEntriesAsync(viewModel.PredefinedAdministrativeUserPassword, null);
                    }
                    else
                    {
                        await sqlServerInstance.CreateRecoveryEntriesAsync(viewModel.PredefinedAdministrativeUserPassword, viewModel.PredefinedAdministrativeUserName);
                    }

                    logger.Info("Recovery of predefined administrative user was successful.");
                    // These messages are reached only when CreateRecoveryEntriesAsync returned
                    // without throwing.
                    MessageBoxUtils.ShowInformation(PcSoftware.Properties.ChangePredefinedAdministrativeUserPasswordWindow.InfoRecoveryOfPredefinedAdministrativeUserSuccessful);
                    MessageBoxUtils.ShowWarning(PcSoftware.Properties.ChangePredefinedAdministrativeUserPasswordWindow.TmWebRestartIsRequired);
                }
            }
            catch (System.Exception exception)
            {
                logger.Error("Cannot recover the predefined administrative user.", exception);
                MessageBoxUtils.ShowError(PcSoftware.Properties.ChangePredefinedAdministrativeUserPasswordWindow.ErrorCannotRecoverPredefinedAdministrativeUser);
            }
            finally
            {
                // Runs after success, after the missing-database return and after any exception,
                // so every attempt ends with the window closed.
                CloseWindow();
            }
        }

        /// <summary>
        /// Invoke runs the close on the UI thread and waits for it, because this code may continue
        /// on another thread after an await.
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
