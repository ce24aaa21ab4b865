/*
 * The two protocols a site can be set up with; each member carries an uppercase display text.
 */
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Utils;

namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Configuration
{
    public enum Protocol
    {
        [StringValue("HTTP")]
        Http,

        [StringValue("HTTPS")]
        Https
    }
}
