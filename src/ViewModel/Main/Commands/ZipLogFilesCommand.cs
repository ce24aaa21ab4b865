/*
 * Opens the diagnosis data generation dialog for the shared FullConfiguration. The dialog is
 * created and shown modally through the UI dispatcher, and Execute waits until it is closed.
 */
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ZipLogFiles;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;
using System.Windows;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Main.Commands
{
    public class ZipLogFilesCommand : BaseCommand
    {
        private readonly FullConfiguration fullConfiguration;

        public ZipLogFilesCommand(FullConfiguration fullConfiguration)
        {
            this.fullConfiguration = fullConfiguration;
        }

        public override void Execute(object parameter)
        {
            // The view model is built on whatever thread runs Execute, before the dispatcher call,
            // and is then passed to the window.
            GenerateDiagnosisDataViewModel viewModel = new GenerateDiagnosisDataViewModel(fullConfiguration);
            Application.Current.Dispatcher.Invoke(() => {
                GenerateDiagnosisDataWindow window = new GenerateDiagnosisDataWindow(viewModel)
                {
                    Owner = WindowUtils.GetPreviousMainWindow()
                };

                window.ShowDialog();
                // Runs only after ShowDialog returns, and points the application's MainWindow at
                // the dialog's owner.
                Application.Current.MainWindow = window.Owner;
            });
        }
    }
}
