/*
 * Opens the PLUS 6 synchronisation settings as a modal dialog owned by the previous main window.
 * The dialog gets a new view model built on the FullConfiguration that was passed in at
 * construction. When the dialog closes, its owner becomes the application's main window again.
 */
using System.Windows;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigurePlus6Sync;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Main.Commands
{
    /// <summary>
    /// Befehl, um die einfache PLUS 6-Synchronisation zu konfigurieren
    /// </summary>
    public class ConfigurePlus6SyncCommand : BaseCommand
    {
        /// <summary>
        /// Kept for the lifetime of the command; each Execute wraps this same instance in a fresh
        /// view model.
        /// </summary>
        private readonly FullConfiguration fullConfiguration;

        /// <summary>
        /// Instanziiert einen neuen <see cref="ConfigurePlus6SyncCommand"/> Befehl
        /// </summary>
        public ConfigurePlus6SyncCommand(FullConfiguration fullConfiguration)
        {
            this.fullConfiguration = fullConfiguration;
        }

        /// <inheritdoc />
        public override void Execute(object parameter)
        {
            // Created on whatever thread Execute runs on; only the window itself is built inside
            // the dispatcher call on the UI thread.
            ConfigurePlus6SyncViewModel viewModel = new ConfigurePlus6SyncViewModel(this.fullConfiguration);
            Application.Current.Dispatcher.Invoke(
                () =>
                {
                    ConfigurePlus6SyncWindow window = new ConfigurePlus6SyncWindow(viewModel);
                    window.Owner = WindowUtils.GetPreviousMainWindow();
                    window.ShowDialog();
                    Application.Current.MainWindow = window.Owner;
                });
        }
    }
}
