/*
 * Opens the add-certificate dialog, owned by the previous main window and resolved through
 * UnityConfig. If a certificate was added, it reloads the IIS configuration through the deploy
 * view model so the new certificate can be listed.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.DeployTmWeb.Commands
{
    using System.Windows;

    using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
    using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
    using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View;
    using IXSALIA.TMWeb.ConfigurationTool.UnityConfiguration;

    public class OpenAddCertificateWindowCommand : BaseCommand
    {
        private readonly DeployTmWebViewModel deployTmWebViewModel;
        public OpenAddCertificateWindowCommand(DeployTmWebViewModel deployTmWebViewModel)
        {
            this.deployTmWebViewModel = deployTmWebViewModel;
        }

        public override void Execute(object parameter)
        {
            AddCertificate.AddCertificateViewModel addCertificateViewModel =
                UnityConfig.Resolve<AddCertificate.AddCertificateViewModel>();

            Application.Current.Dispatcher.Invoke(() =>
            {
                var addCertificateWindow = new AddCertificateWindow(addCertificateViewModel)
                {
                    Owner = WindowUtils.GetPreviousMainWindow()
                };

                // ShowDialog blocks until the dialog closes, so WasAddingCertificateSuccessful is
                // read only after the user has finished.
                addCertificateWindow.ShowDialog();
            });

            if (addCertificateViewModel.WasAddingCertificateSuccessful)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    this.deployTmWebViewModel.ReadIisConfigurationCommand.Execute(null);
                });
            }
        }
    }
}
