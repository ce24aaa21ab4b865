/*
 * Represents one existing IIS site in the deployment window: its name, state, bindings,
 * applications and a validity flag. Derived texts are recomputed on each read. The setters of
 * Bindings, SiteApplications and IsValid also notify the derived properties, so they refresh
 * together. DeployTimemasterWebCommand uses Name and the first binding when deploying into an
 * existing site, and the view model's port validation reads the ports of every binding.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.DeployTmWeb
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;

    public class SiteViewModel : BaseViewModel
    {
        private IEnumerable<SiteBindingViewModel> bindings;
        private IEnumerable<SiteApplicationViewModel> siteApplications;

        private string name;

        private SiteStateType state;

        private bool isValid;

        public SiteViewModel()
        {
        }

        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                if (string.Equals(this.name, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.name = value;
                this.OnPropertyChanged(nameof(this.Name));
            }
        }

        public IEnumerable<SiteBindingViewModel> Bindings
        {
            get { return this.bindings; }

            set
            {
                // Equals on the sequences compares references for ordinary collections, so
                // assigning a new sequence with equal contents still notifies.
                if (Equals(this.Bindings, value))
                {
                    return;
                }

                this.bindings = value;
                this.OnPropertyChanged(nameof(this.Bindings));
                this.OnPropertyChanged(nameof(this.BindingsAsString));
            }
        }

        public string BindingsAsString
        {
            // Each binding is rendered through its ToString, e.g. two bindings give "http:*:80:,
            // https:*:443:".
            get { return string.Join(", ", this.Bindings); }
        }

        public SiteStateType State
        {
            get
            {
                return this.state;
            }

            set
            {
                if (this.state == value)
                {
                    return;
                }

                this.state = value;
                this.OnPropertyChanged(nameof(this.State));
            }
        }

        public IEnumerable<SiteApplicationViewModel> SiteApplications
        {
            get { return this.siteApplications; }

            set
            {
                if (Equals(this.siteApplications, value))
                {
                    return;
                }

                this.siteApplications = value;
                this.OnPropertyChanged(nameof(this.SiteApplications));
                this.OnPropertyChanged(nameof(this.SiteApplicationsAmount));
                this.OnPropertyChanged(nameof(this.ApplicationsInfo));
            }
        }

        public int SiteApplicationsAmount
        {
            // Count() walks the whole sequence on every read.
            get { return this.SiteApplications.Count(); }
        }

        public string ApplicationsInfo
        {
            get
            {
                // The paths follow the localized caption, e.g. paths "/tm" and "/api" give the
                // caption followed by ": /tm, /api".
                IEnumerable<string> paths = this.SiteApplications.Select(siteApplication => siteApplication.Path).ToList();
                return $"{DeployTmWeb.InfoApplicationPaths}: {string.Join(", ", paths)}";
            }
        }

        public bool IsValid
        {
            get
            {
                return this.isValid;
            }

            set
            {
                if (this.isValid == value)
                {
                    return;
                }

                this.isValid = value;
                // ValidityInformation is derived from IsValid, so both are notified; its text
                // switches between the SiteValid and SiteInvalid resources.
                this.OnPropertyChanged(nameof(this.ValidityInformation));
                this.OnPropertyChanged(nameof(this.IsValid));
            }
        }

        public string ValidityInformation
        {
            get
            {
                if (this.IsValid)
                {
                    return DeployTmWeb.SiteValid;
                }

                return DeployTmWeb.SiteInvalid;
            }
        }
    }
}
