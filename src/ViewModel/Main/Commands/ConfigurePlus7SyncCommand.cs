/*
 * Opens the Plus7 sync configuration dialog for the shared FullConfiguration. Execute builds the
 * view model on the calling thread, then creates the window and shows it modally on the UI
 * dispatcher, and returns only after the dialog closes.
 */
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigurePlus7Sync;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;
using System.Windows;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Main.Commands
{
    public class ConfigurePlus7SyncCommand : BaseCommand
    {
        /// <summary>
        /// The same instance is handed to each view model this command creates, so edits made in
        /// the dialog act on it.
        /// </summary>
        private readonly FullConfiguration fullConfiguration;

        public ConfigurePlus7SyncCommand(FullConfiguration fullConfiguration)
        {
            this.fullConfiguration = fullConfiguration;
        }

        public override void Execute(object parameter)
        {
            ConfigurePlus7SyncViewModel viewModel = new ConfigurePlus7SyncViewModel(fullConfiguration);
            // WPF windows have to be created on the dispatcher thread, and Invoke is synchronous,
            // so Execute blocks until the user closes the window.
            Application.Current.Dispatcher.Invoke(() => {
                ConfigurePlus7SyncWindow window = new ConfigurePlus7SyncWindow(viewModel)
                {
                    Owner = WindowUtils.GetPreviousMainWindow()
                };

                window.ShowDialog();
                Application.Current.MainWindow = window.Owner;
            });
        }
    }
}
