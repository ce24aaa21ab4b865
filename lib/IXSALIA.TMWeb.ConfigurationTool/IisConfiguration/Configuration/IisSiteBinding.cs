namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Configuration
{
    public class IisSiteBinding
    {
        public IisSiteBinding(string protocol, string bindingInformation)
        {
            Protocol = protocol;
            BindingInformation = bindingInformation;
        }

        /// <summary>
        /// As IIS names it, e.g. "http".
        /// </summary>
        public string Protocol { get; }

        /// <summary>
        /// "address:port:host".
        /// </summary>
        public string BindingInformation { get; }
    }
}
