/*
 * Opens a modal window showing the server certificate validation result last stored on one
 * component entry, such as the one written by the frontend availability check.
 */
using System.Windows;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ShowServerCertificateValidationError;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components.Commands
{
    public class ShowServerCertificateValidationErrorCommand : BaseCommand
    {
        private readonly ComponentEntryViewModel componentEntryViewModel;

        public ShowServerCertificateValidationErrorCommand(ComponentEntryViewModel componentEntryViewModel)
        {
            this.componentEntryViewModel = componentEntryViewModel;
        }

        public override void Execute(object parameter)
        {
            // The result is read once here, so a later check that replaces the entry's value does
            // not change an already open window.
            var viewModel = new ShowServerCertificateValidationErrorViewModel(componentEntryViewModel.LatestServerCertificateValidationResult);

            // Invoke runs the dialog on the UI thread and returns only after the window closes.
            Application.Current.Dispatcher.Invoke(() =>
            {
                new ShowServerCertificateValidationErrorWindow(viewModel)
                {
                    Owner = WindowUtils.GetPreviousMainWindow()
                }.ShowDialog();
            });
        }
    }
}
