/*
 * Asks the user to confirm, then opens the IIS feature activation window as a modal dialog on the
 * UI thread, owned by the previous main window. After the dialog closes, it re-reads the IIS
 * feature activation state through the components view model, so that the view model holds the
 * state as it is after the dialog.
 */
using System.Threading.Tasks;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ActivateIisFeatures;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components.Commands
{
	public class ActivateIisFeaturesCommand : BaseAsyncCommand
	{
		readonly ComponentsViewModel viewModel;

		public ActivateIisFeaturesCommand(ComponentsViewModel viewModel)
		{
			this.viewModel = viewModel;
		}

		public override async Task AsyncExecution(object parameter)
		{
			// If the user declines the question, the command ends before any window opens or any
			// state is re-read.
			if (!MessageBoxUtils.ShowQuestion(Properties.ComponentsView.ActivateIisFeaturesQuestionBeforeExecution,
				Properties.ComponentsView.ActivateIisFeaturesQuestionBeforeExecutionTitle))
			{
				return;
			}

			System.Windows.Application.Current.Dispatcher.Invoke(() =>
			{
				var activateIisFeaturesWindow =
					new ActivateIisFeaturesWindow(new ActivateIisFeaturesViewModel())
					{
						Owner = WindowUtils.GetPreviousMainWindow()
					};

				activateIisFeaturesWindow.ShowDialog();
			});

			// This line runs only after ShowDialog has returned, that is, once the activation
			// window has been closed.
			await viewModel.GetIisFeatureActivationCommand.ExecuteAsync(null);
		}
	}
}
