using System.Collections.Generic;
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Availability.ServerCertificateValidation
{
    public class ServerCertificateValidationResultDto
    {
        public ServerCertificateValidationResultDto(SslPolicyErrors sslPolicyErrors, X509Chain chain)
        {
            SslPolicyErrors = sslPolicyErrors;
            StatusInformation = chain?.ChainStatus.Select(status => new X509ChainStatusForAvailabilityCheck(status)).ToList();
        }

        public bool WasSuccessful => SslPolicyErrors == SslPolicyErrors.None;

        public SslPolicyErrors SslPolicyErrors { get; }

        public IEnumerable<X509ChainStatusForAvailabilityCheck> StatusInformation { get; }

        public override string ToString() => $"{SslPolicyErrors}";
    }
}
