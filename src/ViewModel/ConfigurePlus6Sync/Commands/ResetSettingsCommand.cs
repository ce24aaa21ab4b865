/*
 * Resets the Plus6 sync page by calling the view model's ImportFullConfiguration; the command
 * holds no state besides the view model it was created with.
 */
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigurePlus6Sync.Commands
{
    public class ResetSettingsCommand : BaseCommand
    {
        private readonly ConfigurePlus6SyncViewModel viewModel;

        public ResetSettingsCommand(ConfigurePlus6SyncViewModel viewModel)
        {
            this.viewModel = viewModel;
        }

        public override void Execute(object parameter)
        {
            viewModel.ImportFullConfiguration();
        }
    }
}
