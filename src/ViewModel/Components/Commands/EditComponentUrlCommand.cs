/*
 * Lets the user edit one component's URI in a modal dialog and, if it was changed, checks that
 * component's availability again. The dialog gets a fresh EditUrlViewModel seeded with the entry's
 * type and URI. After the dialog closes, the entry reloads itself from the full configuration
 * whether or not anything changed.
 */
using System.Threading.Tasks;
using System.Windows;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.EditUri;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components.Commands
{
    public class EditComponentUrlCommand : BaseAsyncCommand
    {
        private readonly ComponentEntryViewModel componentEntryViewModel;

        public EditComponentUrlCommand(ComponentEntryViewModel componentEntryViewModel)
        {
            this.componentEntryViewModel = componentEntryViewModel;
        }

        public override async Task AsyncExecution(object parameter)
        {
            var editUrlViewModel = new EditUrlViewModel
            {
                ComponentType = componentEntryViewModel.Type,
                Uri = componentEntryViewModel.Uri
            };

            // ShowDialog blocks until the window closes and Invoke waits for it, so the code below
            // sees the final WasEdited value.
            Application.Current.Dispatcher.Invoke(() =>
            {
                new EditUriWindow(editUrlViewModel)
                {
                    Owner = WindowUtils.GetPreviousMainWindow()
                }.ShowDialog();
            });

            // Reloaded even when the dialog was closed without an edit.
            componentEntryViewModel.ImportFullConfiguration();

            if (editUrlViewModel.WasEdited)
            {
                await CheckAvailabilityOfComponent();
            }
        }

        private async Task CheckAvailabilityOfComponent()
        {
            // Only Frontend and Backend have a check; any other type throws
            // NotImplementedException, and only on the path where an edit was made.
            switch (componentEntryViewModel.Type)
            {
                case ComponentType.Frontend:
                    await componentEntryViewModel.ComponentsViewModel.CheckFrontendAvailabilityCommand.ExecuteAsync(null);
                    break;
                case ComponentType.Backend:
                    await componentEntryViewModel.ComponentsViewModel.CheckBackendAvailabilityCommand.ExecuteAsync(null);
                    break;
                default:
                    throw new System.NotImplementedException();
            }
        }
    }
}
