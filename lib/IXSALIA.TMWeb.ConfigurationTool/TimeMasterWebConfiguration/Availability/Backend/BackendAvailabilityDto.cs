using System;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Availability.ServerCertificateValidation;

namespace IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Availability.Backend
{
    public class BackendAvailabilityDto
    {
        /// <summary>
        /// Unknown until set, as it is the enum's default.
        /// </summary>
        public BackendAvailabilityType AvailabilityType { get; set; }

        public Exception CheckError { get; set; }

        /// <summary>
        /// The body of an answer that tells the backend cannot start.
        /// </summary>
        public string CheckResponseContent { get; set; }

        public ServerCertificateValidationResultDto ServerCertificateValidationResult { get; set; }

        /// <summary>
        /// E.g. "Timeout (certificate: -, error: ...)", with "-" for a missing part.
        /// </summary>
        public override string ToString() => $"{AvailabilityType} (certificate: {ServerCertificateValidationResult?.ToString() ?? "-"}, error: {CheckError?.Message ?? "-"})";
    }
}
