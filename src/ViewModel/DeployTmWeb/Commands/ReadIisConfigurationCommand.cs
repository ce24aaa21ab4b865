/*
 * Loads the IIS sites and certificates of this machine into the deploy view model. Execute clears
 * both lists, reads the sites and maps each into site, binding and application view models. It
 * preselects the default web site and switches to new-site mode when no sites exist, then reads
 * certificates from the IIS stores and imports them. A failure in either read is logged, shown in
 * an error box and ends the command, so a certificate failure leaves the sites loaded but no
 * certificates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Configuration;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.DeployTmWeb.Commands
{
    public class ReadIisConfigurationCommand : BaseCommand
    {
        #region Constants

        /// <summary>
        /// A site with exactly this name, compared case-sensitively, becomes the selected site.
        /// </summary>
        private const string iisDefaultWebsite = "Default Web Site";

        #endregion

        #region Fields

        private static readonly ILogger logger = LoggingFactory.CreateLogger<ReadIisConfigurationCommand>();

        private readonly DeployTmWebViewModel deployTmWebViewModel;

        #endregion

        #region Properties

        public FullConfiguration FullConfiguration { get; }

        #endregion

        #region Constructor

        public ReadIisConfigurationCommand(DeployTmWebViewModel deployTmWebViewModel, FullConfiguration fullConfiguration)
        {
            this.deployTmWebViewModel = deployTmWebViewModel;

            FullConfiguration = fullConfiguration;
        }

        #endregion

        #region Base class overrides

        public override void Execute(object parameter)
        {
            // clear existing sites and available certificates, because they may already been loaded
            deployTmWebViewModel.ExistingSites.Clear();
            // Both lists are cleared before reading, so a failed read leaves them empty rather
            // than holding a previous run's entries.
            deployTmWebViewModel.Certificates.Clear();

            // The configurator is disposed when the block ends, including on the early returns
            // after a failed read.
            using (var iisConfigurator = new TimeMasterIisConfigurator())
            {
                IEnumerable<IisSite> iisSites;
                try
                {
                    iisSites = iisConfigurator.GetIisSites();
                }
                catch (Exception ex)
                {
                    logger.Error("cannot read iis sites", ex);
                    MessageBoxUtils.ShowError(Properties.DeployTmWeb.CannotReadIisSites);
                    return;
                }

                // Sites are exported before the certificate read, so they stay in the view model
                // even if that read fails.
                ExportReadSitesToViewModel(iisSites);

                IEnumerable<Certificate> availableCertificates;
                try
                {
                    availableCertificates = TimeMasterIisConfigurator.GetAllCertsFromIisStores();
                }
                catch (Exception ex)
                {
                    logger.Error("cannot read iis sites", ex);
                    MessageBoxUtils.ShowError(Properties.DeployTmWeb.CannotReadIisSites);
                    return;
                }

                deployTmWebViewModel.ImportCertificates(availableCertificates);
            }
        }

        #endregion

        #region Private methods

        private void ExportReadSitesToViewModel(IEnumerable<IisSite> iisSites)
        {
            foreach (var iisSite in iisSites)
            {
                // IsOnline maps to Started, otherwise Stopped. Application paths are filtered so
                // that only sub-applications are listed.
                var existingSite = new SiteViewModel
                {
                    Bindings = iisSite.Bindings
                        .Select(binding => new SiteBindingViewModel
                        {
                            Protocol = binding.Protocol,
                            BindingInformation = binding.BindingInformation
                        })
                        .ToList(),
                    Name = iisSite.Name,
                    State = iisSite.IsOnline ? SiteStateType.Started : SiteStateType.Stopped,
                    SiteApplications =  iisSite.ApplicationPaths
                        .Where(appPath => IsApplicationPathRelevant(appPath))
                        .Select(appPath => new SiteApplicationViewModel
                        {
                            Path = appPath
                        })
                        .ToList(),
                    IsValid = iisSite.IsValid
                };

                deployTmWebViewModel.ExistingSites.Add(existingSite);

                // If more than one site had this name, the last one read would remain selected.
                if (existingSite.Name == iisDefaultWebsite)
                {
                    deployTmWebViewModel.SelectedSite = existingSite;
                }
            }

            // When no existing site was read, the mode is set to a new site, since there is no
            // existing site to pick.
            if (!deployTmWebViewModel.HasExistingSitesElements)
            {
                deployTmWebViewModel.SiteDeploymentMode = SiteDeploymentModeType.NewSite;
            }
        }

        /// <summary>
        /// The comparison is exact: for paths "/", "/api" and "/admin", only "/api" and "/admin"
        /// are kept.
        /// </summary>
        private static bool IsApplicationPathRelevant(string applicationPath)
        {
            // the "/" application is the main application itself, we don't need that
            return applicationPath != "/";
        }

        #endregion
    }
}
