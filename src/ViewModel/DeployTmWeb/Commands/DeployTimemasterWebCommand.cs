/*
 * Deploys the web application into IIS, reading port, protocol, certificate and deployment mode
 * from the shared DeployTmWebViewModel and installation paths from FullConfiguration. It first
 * picks a domain from the selected certificate subject or the machine name. SiteDeploymentMode
 * then chooses between creating a new site and adding the frontend and backend applications to an
 * existing one. Each branch ends with ConfigureComponentPathsAsync, so the stored component paths
 * match the protocol and port that were deployed. An exception in a branch is logged, shown in an
 * error box and ends the command; only a completed branch marks the view model successful and
 * closes its window.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.DeployTmWeb.Commands
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;

    using IXSALIA.Library.Utils.Logging;
    using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.ComponentConfiguration;
    using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Configuration;
    using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
    using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;
    using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
    using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;

    public class DeployTimemasterWebCommand : BaseAsyncCommand
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<DeployTimemasterWebCommand>();

        private readonly DeployTmWebViewModel deployTmWebViewModel;

        private readonly FullConfiguration fullConfiguration;

        public DeployTimemasterWebCommand(DeployTmWebViewModel deployTmWebViewModel, FullConfiguration fullConfiguration)
        {
            this.deployTmWebViewModel = deployTmWebViewModel;
            this.fullConfiguration = fullConfiguration;
        }

        public override async Task AsyncExecution(object parameter)
        {
            // The configurator is disposed when this block ends, including on the early returns
            // from the catch blocks.
            using (TimeMasterIisConfigurator configurator = new TimeMasterIisConfigurator())
            {
                string backendInstallationPath = this.fullConfiguration.TimemasterWebInstallation.BackendInstallationPath.ToString();
                string frontendInstallationPath = this.fullConfiguration.TimemasterWebInstallation.FrontendInstallationPath.ToString();
                int newWebsitePort = this.deployTmWebViewModel.NewWebsitePort;
                Protocol newWebsiteProtocol = this.deployTmWebViewModel.NewWebsiteProtocol;
                CertificateViewModel certificateViewModel = this.deployTmWebViewModel.SelectedCertificate;

                // Domain selection: with a selected certificate subject, that subject is used, and
                // a wildcard subject has its '*' replaced by SubdomainForWildcard, e.g.
                // "*.example.com" with subdomain "tm" gives "tm.example.com"; without a
                // certificate or subject, the local machine name is used.
                string domain;

                if (deployTmWebViewModel.SelectedCertificate?.SelectedSubject != null)
                {
                    if (deployTmWebViewModel.SelectedCertificate.IsSelectedSubjectWildcard)
                    {
                        domain = deployTmWebViewModel.SelectedCertificate.SelectedSubject.Replace(
                            "*",
                            deployTmWebViewModel.SelectedCertificate.SubdomainForWildcard);
                    }
                    else
                    {
                        domain = deployTmWebViewModel.SelectedCertificate?.SelectedSubject;
                    }
                }
                else
                {
                    domain = Environment.MachineName;
                }

                switch (this.deployTmWebViewModel.SiteDeploymentMode)
                {
                    case SiteDeploymentModeType.NewSite:
                        try
                        {
                            configurator
                                .AddTimemasterWebApplicationPool()
                                .AddTimeMasterWithDefaultSite(
                                    backendInstallationPath,
                                    frontendInstallationPath,
                                    newWebsiteProtocol,
                                    newWebsitePort,
                                    certificateViewModel?.CertificateHash,
                                    certificateViewModel?.CertificateStore);

                            // The new site serves both components under one protocol and port, so
                            // the same values are passed for backend and frontend.
                            string protocol = ProtocolConverter.ConvertToProtocolString(newWebsiteProtocol);
                            await fullConfiguration.ConfigureComponentPathsAsync(domain, protocol, newWebsitePort, protocol, newWebsitePort);
                        }
                        catch (Exception exception)
                        {
                            logger.Error("cannot deploy new site", exception);
                            MessageBoxUtils.ShowError(DeployTmWeb.CannotDeployNewSite);

                            return;
                        }

                        break;
                    case SiteDeploymentModeType.ExistingSite:
                        string selectedSiteName = deployTmWebViewModel.SelectedSite?.Name;

                        try
                        {
                            // Existing-site mode adds the application pool and both applications
                            // under the chosen site, then restarts the pool.
                            configurator
                                .AddTimemasterWebApplicationPool()
                                .AddFrontend(selectedSiteName, frontendInstallationPath)
                                .AddBackend(selectedSiteName, backendInstallationPath)
                                .RestartAppPool();

                            // Protocol and port come from the site's own bindings rather than from
                            // the new-site port and protocol fields.
                            var (backendProtocol, backendPort, frontendProtocol, frontendPort) =
                                this.GetProtocolsAndPortsFromExistingSite(deployTmWebViewModel.SelectedSite);

                            await fullConfiguration.ConfigureComponentPathsAsync(domain, backendProtocol, backendPort, frontendProtocol, frontendPort);
                        }
                        catch (Exception exception)
                        {
                            logger.Error("cannot deploy new site", exception);
                            MessageBoxUtils.ShowError(DeployTmWeb.CannotDeployExistingSite);

                            return;
                        }

                        break;
                    case SiteDeploymentModeType.None:
                    default:
                        // None and any unknown mode throw outside the try blocks, so no error box
                        // is shown and the exception leaves AsyncExecution.
                        throw new NotImplementedException();
                }
            }

            // Reached only after one of the two branches completed without an exception.
            MessageBoxUtils.ShowInformation(DeployTmWeb.DeploymentWasSuccessful);
            this.deployTmWebViewModel.WasDeploymentSuccessful = true;
            this.CloseWindow();
        }

        /// <summary>
        /// Only the first binding is read, and its protocol and port are returned for both backend
        /// and frontend, e.g. a first binding "https" with "*:8443:" yields ("https", 8443,
        /// "https", 8443).
        /// </summary>
        private (string backendProtocol, int backendPort, string frontendProtocol, int frontendPort) GetProtocolsAndPortsFromExistingSite(SiteViewModel site)
        {
            SiteBindingViewModel siteBinding = site.Bindings.FirstOrDefault();
            string protocol = siteBinding.Protocol;
            int port = siteBinding.Port;

            return (protocol, port, protocol, port);
        }

        private void CloseWindow()
        {
            // Dispatcher.Invoke runs the close command on the UI thread and waits for it,
            // whichever thread the awaited continuation resumed on.
            System.Windows.Application.Current.Dispatcher.Invoke(() => this.deployTmWebViewModel.CloseWindowCommand.Execute(null));
        }
    }
}
