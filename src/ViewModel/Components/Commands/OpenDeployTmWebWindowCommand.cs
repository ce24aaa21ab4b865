/*
 * Opens the deployment window modally. Only when that window reports a successful deployment does
 * the command rebuild the component entries and check the availability of all components. The
 * deploy view model is resolved from the Unity container, and its WasDeploymentSuccessful flag is
 * read after the dialog has closed.
 */
using System.Threading.Tasks;
using System.Windows;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.DeployTmWeb;
using IXSALIA.TMWeb.ConfigurationTool.UnityConfiguration;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components.Commands
{
    public class OpenDeployTmWebWindowCommand : BaseAsyncCommand
    {
        private readonly ComponentsViewModel componentsViewModel;

        public OpenDeployTmWebWindowCommand(ComponentsViewModel componentsViewModel)
        {
            this.componentsViewModel = componentsViewModel;
        }

        public override async Task AsyncExecution(object parameter)
        {
            DeployTmWebViewModel deployTmWebViewModel = UnityConfig.Resolve<DeployTmWebViewModel>();
            Application.Current.Dispatcher.Invoke(() =>
            {
                new DeployTmWebWindow(deployTmWebViewModel)
                {
                    Owner = WindowUtils.GetPreviousMainWindow()
                }.ShowDialog();
            });

            if (deployTmWebViewModel.WasDeploymentSuccessful)
            {
                // The entries are rebuilt first, so the availability check runs on the rebuilt
                // entries.
                ReadConfiguration();

                await TriggerComponentAvailabilityCheck();
            }
        }

        /// <summary>
        /// Invoke runs InitComponentEntries on the UI thread and waits until it is done, so the
        /// check starts only afterwards.
        /// </summary>
        private void ReadConfiguration()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                componentsViewModel.InitComponentEntries();
            });
        }

        private async Task TriggerComponentAvailabilityCheck()
        {
            await componentsViewModel.CheckAvailabilityOfAllComponentsCommand.ExecuteAsync(null);
        }
    }
}
