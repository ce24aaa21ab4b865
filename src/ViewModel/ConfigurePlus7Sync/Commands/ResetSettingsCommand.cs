/*
 * Discards unsaved edits in the Plus 7 sync window by having the view model re-read its values
 * from the configuration it was built with.
 */
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigurePlus7Sync.Commands
{
	public class ResetSettingsCommand : BaseCommand
	{
		private readonly ConfigurePlus7SyncViewModel viewModel;

		public ResetSettingsCommand(ConfigurePlus7SyncViewModel viewModel)
		{
			this.viewModel = viewModel;
		}

		public override void Execute(object parameter)
		{
			viewModel.ImportFullConfiguration();
		}
	}
}
