using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Web.Administration;

namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Configuration
{
    /// <summary>
    /// What was read of one IIS site. A site whose state or bindings cannot be read, or that has
    /// no http or https binding, is not valid.
    /// </summary>
    public class IisSite
    {
        internal IisSite(Site site)
        {
            Name = site.Name;
            ApplicationPaths = site.Applications.Select(application => application.Path).ToList();

            try
            {
                IsOnline = site.State == ObjectState.Started;
                Bindings = site.Bindings.Select(binding => new IisSiteBinding(binding.Protocol, binding.BindingInformation)).ToList();
                IsValid = Bindings.Any(binding => binding.Protocol == "http" || binding.Protocol == "https");
            }
            catch (Exception)
            {
                Bindings = new List<IisSiteBinding>();
                IsValid = false;
            }
        }

        public string Name { get; }

        public IEnumerable<IisSiteBinding> Bindings { get; }

        /// <summary>
        /// Every application's path, the root "/" included.
        /// </summary>
        public IEnumerable<string> ApplicationPaths { get; }

        public bool IsOnline { get; }

        public bool IsValid { get; }
    }
}
