using System;

namespace IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration
{
    public class UrlConfiguration
    {
        /// <summary>
        /// Stored in the backend's User.config.
        /// </summary>
        public Uri FrontendUri { get; set; }

        /// <summary>
        /// Stored in the frontend's config.json.
        /// </summary>
        public Uri BackendUri { get; set; }
    }
}
