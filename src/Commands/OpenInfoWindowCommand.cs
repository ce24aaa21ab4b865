using System.Windows;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Info;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands
{
    public class OpenInfoWindowCommand : BaseCommand
    {
        public OpenInfoWindowCommand()
        {
        }

        /// <summary>
        /// Builds the info window on the dispatcher thread and blocks there until the dialog is
        /// closed.
        /// </summary>
        public override void Execute(object parameter)
        {
            var infoViewModel = new InfoViewModel();

            Application.Current.Dispatcher.Invoke(() =>
            {
                var infoWindow = new InfoWindow(infoViewModel)
                {
                    Owner = WindowUtils.GetPreviousMainWindow()
                };

                // show the dialog window ...
                infoWindow.ShowDialog();

                // but after that we want to set the current main window to the original main window
                Application.Current.MainWindow = infoWindow.Owner;
            });
        }
    }
}
