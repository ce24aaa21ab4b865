using System;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Availability.ServerCertificateValidation;

namespace IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Availability.Frontend
{
    public class FrontendAvailabilityDto
    {
        public FrontendAvailabilityType AvailabilityType { get; set; }

        public Exception CheckError { get; set; }

        public ServerCertificateValidationResultDto ServerCertificateValidationResult { get; set; }

        public override string ToString() => $"{AvailabilityType} (certificate: {ServerCertificateValidationResult?.ToString() ?? "-"}, error: {CheckError?.Message ?? "-"})";
    }
}
