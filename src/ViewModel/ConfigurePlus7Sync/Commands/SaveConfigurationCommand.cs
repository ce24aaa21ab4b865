/*
 * Saves the Plus 7 sync window. It copies the API key from the view model into the
 * FullConfiguration resolved from the Unity container, writes the user config asynchronously, and
 * closes the window only when the write succeeds.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;
using IXSALIA.TMWeb.ConfigurationTool.UnityConfiguration;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigurePlus7Sync.Commands
{
	public class SaveConfigurationCommand : BaseAsyncCommand
	{
		private static readonly ILogger logger = LoggingFactory.CreateLogger<SaveConfigurationCommand>();

		private readonly ConfigurePlus7SyncViewModel viewModel;

		private readonly FullConfiguration fullConfiguration;

		public SaveConfigurationCommand(ConfigurePlus7SyncViewModel viewModel)
		{
			this.viewModel = viewModel;
			fullConfiguration = UnityConfig.Resolve<FullConfiguration>();
		}

		public override bool CanExecute(object parameter)
		{
			return true;
		}

		public override async Task AsyncExecution(object parameter)
		{
			// Runs before the try, so the configuration object already holds the new key even when
			// the write below fails.
			ExportViewModelToFullConfiguration();
			try
			{
				await fullConfiguration.WriteUserConfigAsync();
			}
			catch (Exception exception)
			{
				// On failure the error is logged and shown, and the return keeps the window open
				// so the user can retry.
				logger.Error("plus7 sync settings cannot be saved", exception);
				MessageBoxUtils.ShowError(ConfigurePlus7SyncView.Plus7SyncSettingsCannotBeSaved);
				return;
			}
			CloseWindow();
		}

		private void ExportViewModelToFullConfiguration()
		{
			fullConfiguration.Plus7SyncConfiguration.ApiKey = viewModel.ApiKey;
		}

		private void CloseWindow()
		{
			// Dispatcher.Invoke runs the close on the UI thread, whichever thread the code after
			// the await continues on.
			Application.Current.Dispatcher.Invoke(delegate
			{
				viewModel.CloseWindowCommand.Execute(null);
			});
		}
	}
}
