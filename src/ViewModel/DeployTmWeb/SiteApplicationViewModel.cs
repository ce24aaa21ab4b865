/*
 * Exposes one application path of an IIS site for display, raising a change notification only when
 * the path actually changes.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.DeployTmWeb
{
    using System;

    public class SiteApplicationViewModel : BaseViewModel
    {
        private string path;

        public SiteApplicationViewModel()
        {
        }

        public string Path
        {
            get
            {
                return this.path;
            }

            set
            {
                // Ordinal comparison, so a change only in letter case still counts as a change and
                // is notified.
                if (string.Equals(this.path, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.path = value;
                this.OnPropertyChanged(nameof(this.Path));
            }
        }
    }
}
