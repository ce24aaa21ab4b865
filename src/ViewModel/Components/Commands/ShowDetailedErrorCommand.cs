/*
 * Shows the availability details of one component entry in a modal details window owned by the
 * previous main window.
 */
using System.Windows;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ShowDetailedInformation;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components.Commands
{
    public class ShowDetailedErrorCommand : BaseCommand
    {
        private readonly ComponentEntryViewModel componentEntryViewModel;

        public ShowDetailedErrorCommand(ComponentEntryViewModel componentEntryViewModel)
        {
            this.componentEntryViewModel = componentEntryViewModel;
        }

        public override void Execute(object parameter)
        {
            // The details string is read once when the command runs, so a later check that
            // replaces it does not reach an already open window.
            var viewModel = new ShowDetailedErrorViewModel(componentEntryViewModel.AvailabilityDetails);

            // Invoke runs the dialog on the UI thread and returns only after the window closes.
            Application.Current.Dispatcher.Invoke(() =>
            {
                new ShowDetailedInformationWindow(viewModel)
                {
                    Owner = WindowUtils.GetPreviousMainWindow()
                }.ShowDialog();
            });
        }
    }
}
