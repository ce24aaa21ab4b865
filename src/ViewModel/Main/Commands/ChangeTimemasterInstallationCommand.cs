/*
 * Replaces the current main window with the path selection window, all on the UI thread. It
 * resolves the selection view model from the Unity container, shows the new window, closes the old
 * main window and then makes the new window the application's main window. The command parameter
 * is ignored.
 */
using IXSALIA.Library.Utils.Logging;
using System.Windows;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.SelectPaths;
using IXSALIA.TMWeb.ConfigurationTool.UnityConfiguration;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Main.Commands
{
    /// <summary>
    /// Befehl zum Ändern der TMWeb-Dienst-Pfade
    /// </summary>
    public class ChangeTimemasterInstallationCommand : BaseCommand
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<ChangeTimemasterInstallationCommand>();

        /// <summary>
        /// Instanziiert einen neuen <see cref="ChangeTimemasterInstallationCommand"/> Befehl
        /// </summary>
        public ChangeTimemasterInstallationCommand()
        {
        }

        /// <inheritdoc />
        public override void Execute(object parameter)
        {
            ChangeToSelectPathsWindow();
        }

        private void ChangeToSelectPathsWindow()
        {
            Application.Current.Dispatcher.Invoke(
                () =>
                {
                    // Captured before the new window is shown, so this reference still points at
                    // the window that has to be closed.
                    Window currentMainWindow = Application.Current.MainWindow;

                    SelectPathsViewModel selectPathsViewModel = UnityConfig.Resolve<SelectPathsViewModel>();
                    SelectPathsWindow selectPathsWindow = new SelectPathsWindow(selectPathsViewModel);
                    // The new window is shown before the old one is closed, so at least one window
                    // stays open throughout the switch.
                    selectPathsWindow.Show();

                    if (currentMainWindow != null)
                    {
                        currentMainWindow.Close();
                    }
                    else
                    {
                        // With no main window set, nothing is closed, and the new window still
                        // becomes the main window below.
                        logger.Warn("main window was not set");
                    }
                    Application.Current.MainWindow = selectPathsWindow;
                });
        }
    }
}
