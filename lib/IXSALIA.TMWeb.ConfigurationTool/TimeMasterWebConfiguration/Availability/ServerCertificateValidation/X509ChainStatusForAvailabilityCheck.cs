using System.Security.Cryptography.X509Certificates;

namespace IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Availability.ServerCertificateValidation
{
    /// <summary>
    /// One status of the server certificate's chain.
    /// </summary>
    public class X509ChainStatusForAvailabilityCheck
    {
        public X509ChainStatusForAvailabilityCheck(X509ChainStatus chainStatus)
        {
            Status = chainStatus.Status;
            StatusInformation = chainStatus.StatusInformation;
        }

        public X509ChainStatusFlags Status { get; }

        public string StatusInformation { get; }

        public override string ToString() => $"{Status}: {StatusInformation}";
    }
}
