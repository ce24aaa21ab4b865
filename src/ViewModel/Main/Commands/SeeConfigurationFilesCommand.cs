/*
 * Shows the configuration files dialog, built around a view model that wraps the injected
 * FullConfiguration. The view model is made first, and the window is then created on the UI thread
 * and shown modally, owned by the window that WindowUtils.GetPreviousMainWindow returns.
 */
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.SeeConfigurationFiles;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;
using System.Windows;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Main.Commands
{
    public class SeeConfigurationFilesCommand : BaseCommand
    {
        private readonly FullConfiguration fullConfiguration;

        public SeeConfigurationFilesCommand(FullConfiguration fullConfiguration)
        {
            this.fullConfiguration = fullConfiguration;
        }

        public override void Execute(object parameter)
        {
            SeeConfigurationFilesViewModel viewModel = new SeeConfigurationFilesViewModel(fullConfiguration);
            Application.Current.Dispatcher.Invoke(() => {
                SeeConfigurationFilesWindow window = new SeeConfigurationFilesWindow(viewModel)
                {
                    Owner = WindowUtils.GetPreviousMainWindow()
                };

                // ShowDialog blocks until the window closes, and the owner stays disabled until
                // then.
                window.ShowDialog();
                // Once the dialog is gone, code that reads Application.Current.MainWindow
                // afterwards gets the owner.
                Application.Current.MainWindow = window.Owner;
            });
        }
    }
}
