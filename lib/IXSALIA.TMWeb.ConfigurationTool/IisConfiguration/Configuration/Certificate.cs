using System.Collections.Generic;

namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Configuration
{
    public class Certificate
    {
        public IEnumerable<byte> CertificateHash { get; set; }

        public string CertificateStore { get; set; }

        public string ExpiryDate { get; set; }

        public string Issuer { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The subject's DNS name and the alternative DNS names; a wildcard starts with "*.".
        /// </summary>
        public IEnumerable<string> Subjects { get; set; }
    }
}
