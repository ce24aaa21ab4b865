/*
 * After the user confirms, switches the local SQL Server instance named in the view model to mixed
 * authentication mode. It then refreshes the view model by running its import command. Nothing
 * happens unless the view model reports the local server as Available.
 */
using System.Threading.Tasks;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.Utils.SqlServer;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigureDatabaseConnection.Commands
{
    public class ActivateMixedModeCommand : BaseAsyncCommand
    {
        private readonly ConfigureDatabaseConnectionViewModel viewModel;

        public ActivateMixedModeCommand(ConfigureDatabaseConnectionViewModel viewModel)
        {
            this.viewModel = viewModel;
        }

        public override async Task AsyncExecution(object parameter)
        {
            if (viewModel.LocalSqlServerAvailability != LocalSqlServerAvailabilityType.Available)
            {
                return;
            }

            // A declined confirmation returns before the server is touched.
            if (!MessageBoxUtils.ShowQuestion(ConfigureDatabaseConnectionView.QuestionReallyActivateMixedMode,
                ConfigureDatabaseConnectionView.QuestionReallyActivateMixedModeTitle))
            {
                return;
            }

            // The instance is disposed right after the switch, before the information dialog and
            // the refresh.
            using (var sqlServer = new SqlServerInstance(viewModel.SqlServerName))
            {
                sqlServer.ActivateMixedModeOfLocalSqlServer();
            }

            MessageBoxUtils.ShowInformation(ConfigureDatabaseConnectionView.InformationAfterActivationOfMixedMode);
            // Awaiting the import command ties the completion of this command to the refresh of
            // the server information.
            await viewModel.ImportSqlServerInformationBasedFullConfigurationCommand.ExecuteAsync(null);
        }
    }
}
