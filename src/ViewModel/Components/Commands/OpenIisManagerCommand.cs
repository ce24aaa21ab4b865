/*
 * Starts the IIS manager and reports any failure in an error message box; a successful start shows
 * nothing.
 */
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.StartManager;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components.Commands
{
    public class OpenIisManagerCommand : BaseCommand
    {
        public OpenIisManagerCommand()
        {
        }

        public override void Execute(object parameter)
        {
            // The returned status decides which message, if any, is shown.
            var startStatus = IisManagerStarter.StartIisManager();
            switch (startStatus)
            {
                case StartIisManagerStatusType.Success:
                    break;
                // An unknown error and a missing executable share one message.
                case StartIisManagerStatusType.UnknownError:
                case StartIisManagerStatusType.ExecutableNotFoundError:
                    MessageBoxUtils.ShowError(MainWindow.IisManagerUnknownError);
                    break;
                // A missing IIS feature has its own message.
                case StartIisManagerStatusType.FeatureIsNotInstalled:
                    MessageBoxUtils.ShowError(MainWindow.IisManagerFeatureNotInstalledError);
                    break;
                // Any status not listed throws NotImplementedException, so each new
                // StartIisManagerStatusType needs a case here.
                default:
                    throw new System.NotImplementedException();
            }
        }
    }
}
