/*
 * Holds the state of the deployment window: the sites and certificates read from IIS, the chosen
 * deployment mode, site, certificate, protocol and port, and the commands that act on them. The
 * constructor creates the commands with this view model, so they read and write these properties
 * directly, and DeployTimemasterWebCommand sets WasDeploymentSuccessful. The port is validated
 * through IDataErrorInfo against the ports already bound by existing sites. Changing the protocol
 * resets the port to that protocol's default, which re-runs validation. ExistingSites and
 * Certificates are filled from outside this class, the certificates through ImportCertificates.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.DeployTmWeb
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;

    using IXSALIA.Library.Utils.Common;
    using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Configuration;
    using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Utils;
    using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
    using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;
    using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ValidationRules;
    using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.DeployTmWeb.Commands;
    using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;

    public class DeployTmWebViewModel : BaseViewModel, IDataErrorInfo
    {
        #region Window Values
        private const int defaultHttpPort = 80;
        private const int defaultHttpsPort = 443;
        /// <summary>
        /// Port 443 is refused for plain HTTP, in addition to the ports already bound by existing
        /// sites.
        /// </summary>
        private static readonly IList<int> forbiddenHttpPorts = new List<int> { defaultHttpsPort };

        private readonly FullConfiguration fullConfiguration;

        private DeployTimemasterWebCommand deployTimemasterWebCommand;

        private ReadIisConfigurationCommand readIisConfigurationCommand;

        private CloseWindowCommand closeWindowCommand;

        private OpenAddCertificateWindowCommand openAddCertificateWindowCommand;

        private SiteDeploymentModeType siteDeploymentMode;

        private SiteViewModel selectedSite;

        /// <summary>
        /// The two defaults match each other, HTTPS on 443; later protocol changes reset the port
        /// through the NewWebsiteProtocol setter.
        /// </summary>
        private int newWebsitePort = defaultHttpsPort;
        private Protocol newWebsiteProtocol = Protocol.Https;
        private bool wasDeploymentSuccessful;
        /// <summary>
        /// Display strings of every Protocol member, built once from their string values; the
        /// setter is private and nothing here replaces the list.
        /// </summary>
        private IEnumerable<string> availableProtocols = EnumUtils.GetValues<Protocol>().Select(x => x.GetStringValue()).ToList();

        /// <summary>
        /// Filled from outside this class; each change raises HasExistingSitesElements and
        /// NewWebsitePort through the handler below.
        /// </summary>
        public ObservableCollection<SiteViewModel> ExistingSites { get; } = new ObservableCollection<SiteViewModel>();

        public ObservableCollection<CertificateViewModel> Certificates { get; } = new ObservableCollection<CertificateViewModel>();
        private CertificateViewModel selectedCertificate;

        public DeployTmWebViewModel(FullConfiguration fullConfiguration)
        {
            this.fullConfiguration = fullConfiguration;
            this.InitCommands();
            // Any change to ExistingSites alters both HasExistingSitesElements and the set of
            // ports the validation forbids.
            this.ExistingSites.CollectionChanged += this.ExistingSites_CollectionChanged;
        }

        private void ExistingSites_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.OnPropertyChanged(nameof(this.HasExistingSitesElements));

            // Raising NewWebsitePort makes bound views query validation again, because the
            // forbidden ports come from ExistingSites; e.g. a newly listed site bound to 8080 can
            // turn a chosen 8080 invalid.
            this.OnPropertyChanged(nameof(this.NewWebsitePort));
        }

        #endregion

        #region Validation

        /// <summary>
        /// IDataErrorInfo indexer: an empty string means valid, and otherwise the port error text
        /// is returned. For NewWebsitePort, the forbidden list is rebuilt on each call from 443
        /// (only under HTTP) plus every port bound by every existing site, and
        /// DeployPortValidationRule decides. For example, under HTTP with one site bound to 8080,
        /// the rule receives the current port and the list {443, 8080}.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                bool isValid = false;

                if (columnName == nameof(NewWebsitePort))
                {
                    DeployPortValidationRule validator = new DeployPortValidationRule();
                    IList<int> forbiddenPorts = new List<int>();

                    if (this.NewWebsiteProtocol == Protocol.Http)
                    {
                        forbiddenPorts.AddRange(forbiddenHttpPorts);
                    }

                    forbiddenPorts.AddRange(this.ExistingSites.SelectMany(site => site.Bindings.Select(y => y.Port)));
                    PortConfiguration portConfiguration = new PortConfiguration { ForbiddenPorts = forbiddenPorts, Port = this.NewWebsitePort };

                    if (validator.Validate(portConfiguration, CultureInfo.CurrentCulture).IsValid)
                    {
                        isValid = true;
                    }
                }

                if (isValid)
                {
                    return string.Empty;
                }

                return DeployTmWeb.DeploymentPortInvalid;
            }
        }
        #endregion
        #region Commands

        public DeployTimemasterWebCommand DeployTimemasterWebCommand
        {
            get { return this.deployTimemasterWebCommand; }

            set
            {
                if (Equals(this.deployTimemasterWebCommand, value))
                {
                    return;
                }

                this.deployTimemasterWebCommand = value;
                this.OnPropertyChanged(nameof(this.DeployTimemasterWebCommand));
            }
        }

        public ReadIisConfigurationCommand ReadIisConfigurationCommand
        {
            get { return this.readIisConfigurationCommand; }

            set
            {
                if (Equals(this.readIisConfigurationCommand, value))
                {
                    return;
                }

                this.readIisConfigurationCommand = value;
                this.OnPropertyChanged(nameof(this.ReadIisConfigurationCommand));
            }
        }

        public CloseWindowCommand CloseWindowCommand
        {
            get { return this.closeWindowCommand; }

            set
            {
                if (Equals(this.closeWindowCommand, value))
                {
                    return;
                }

                this.closeWindowCommand = value;
                this.OnPropertyChanged(nameof(this.CloseWindowCommand));
            }
        }

        public OpenAddCertificateWindowCommand OpenAddCertificateWindowCommand
        {
            get { return this.openAddCertificateWindowCommand; }

            set
            {
                if (Equals(this.openAddCertificateWindowCommand, value))
                {
                    return;
                }

                this.openAddCertificateWindowCommand = value;
                this.OnPropertyChanged(nameof(this.OpenAddCertificateWindowCommand));
            }
        }
        #endregion

        #region Commonly used instances
        /// <summary>
        /// DeployTimemasterWebCommand accepts only NewSite and ExistingSite here and throws for any
        /// other mode.
        /// </summary>
        public SiteDeploymentModeType SiteDeploymentMode
        {
            get { return this.siteDeploymentMode; }

            set
            {
                if (this.siteDeploymentMode == value)
                {
                    return;
                }

                this.siteDeploymentMode = value;
                this.OnPropertyChanged(nameof(this.SiteDeploymentMode));
            }
        }

        /// <summary>
        /// Computed from ExistingSites; its change notification comes from the CollectionChanged
        /// handler, since it has no setter.
        /// </summary>
        public bool HasExistingSitesElements
        {
            get { return this.ExistingSites.Any(); }
        }

        public SiteViewModel SelectedSite
        {
            get { return this.selectedSite; }

            set
            {
                if (Equals(this.selectedSite, value))
                {
                    return;
                }

                this.selectedSite = value;
                this.OnPropertyChanged(nameof(this.SelectedSite));
            }
        }

        public int NewWebsitePort
        {
            get
            {
                return this.newWebsitePort;
            }

            set
            {
                if (this.newWebsitePort == value)
                {
                    return;
                }

                this.newWebsitePort = value;
                // Notifies "Item", the default name of this class's indexer, before the port
                // itself, since the validation result depends on the new port.
                this.OnPropertyChanged("Item");
                this.OnPropertyChanged(nameof(this.NewWebsitePort));
            }
        }

        public bool WasDeploymentSuccessful
        {
            get { return this.wasDeploymentSuccessful; }

            set
            {
                if (this.wasDeploymentSuccessful == value)
                {
                    return;
                }

                this.wasDeploymentSuccessful = value;
                this.OnPropertyChanged(nameof(this.WasDeploymentSuccessful));
            }
        }

        /// <summary>
        /// Object-level error text is the fixed string "-"; per-property errors come from the
        /// indexer.
        /// </summary>
        public string Error
        {
            get { return "-"; }
        }

        public Protocol NewWebsiteProtocol
        {
            get
            {
                return this.newWebsiteProtocol;
            }

            set
            {
                if (this.newWebsiteProtocol == value)
                {
                    return;
                }

                this.newWebsiteProtocol = value;
                // The protocol changes which ports are forbidden, so the indexer is notified here
                // as well.
                this.OnPropertyChanged("Item");
                this.OnPropertyChanged(nameof(this.NewWebsiteProtocol));

                // The port is reset to the protocol's default through the property, which raises
                // its own notifications when the value changes. For example, switching to Http
                // with port 443 sets 80, and switching back sets 443, so any custom port is
                // replaced. Other protocol values throw after the new value has already been
                // stored and notified.
                switch (this.newWebsiteProtocol)
                {
                    case Protocol.Http:
                        this.NewWebsitePort = defaultHttpPort;
                        break;
                    case Protocol.Https:
                        this.NewWebsitePort = defaultHttpsPort;
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }
        }

        public IEnumerable<string> AvailableProtocols
        {
            get
            {
                return this.availableProtocols;
            }

            private set
            {
                if (Equals(this.availableProtocols, value))
                {
                    return;
                }

                this.availableProtocols = value;

                this.OnPropertyChanged(nameof(this.AvailableProtocols));
            }
        }
        /// <summary>
        /// When set, its subject decides the deployment domain and its hash and store are passed
        /// when creating a new site; null leaves the machine name as the domain.
        /// </summary>
        public CertificateViewModel SelectedCertificate
        {
            get
            {
                return this.selectedCertificate;
            }

            set
            {
                if (Equals(this.selectedCertificate, value))
                {
                    return;
                }

                this.selectedCertificate = value;
                this.OnPropertyChanged(nameof(this.SelectedCertificate));
            }
        }

        public void ImportCertificates(IEnumerable<Certificate> certificates)
        {
            // EnsureNotNull runs before Clear, so a null argument leaves the current certificates
            // in place. Otherwise every certificate is wrapped in a new CertificateViewModel,
            // replacing the previous list and its wrappers.
            CheckUtils.EnsureNotNull(certificates);

            this.Certificates.Clear();

            foreach (Certificate certificate in certificates)
            {
                CertificateViewModel certificateViewModel = new CertificateViewModel(certificate);
                this.Certificates.Add(certificateViewModel);
            }
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Each command receives this view model, and the deploy and read commands also receive the
        /// shared FullConfiguration. It is called from the constructor, so the command properties
        /// are set before any binding reads them.
        /// </summary>
        private void InitCommands()
        {
            this.DeployTimemasterWebCommand = new DeployTimemasterWebCommand(this, this.fullConfiguration);
            this.ReadIisConfigurationCommand = new ReadIisConfigurationCommand(this, this.fullConfiguration);
            this.CloseWindowCommand = new CloseWindowCommand(this);
            this.OpenAddCertificateWindowCommand = new OpenAddCertificateWindowCommand(this);
        }
        #endregion
    }
}
