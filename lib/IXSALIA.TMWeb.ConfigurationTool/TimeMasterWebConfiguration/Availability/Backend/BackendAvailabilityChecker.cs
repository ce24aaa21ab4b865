using System;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Availability.Backend
{
    public static class BackendAvailabilityChecker
    {
        /// <summary>
        /// The backend answers its status route; a server error there means it cannot start.
        /// </summary>
        public static async Task<BackendAvailabilityDto> GetBackendAvailability(Uri backendUri)
        {
            var request = await AvailabilityRequest.SendAsync(backendUri, "api/status");
            // 0 stands for no response at all.
            int statusCode = (int?)request.Response?.StatusCode ?? 0;

            // A rejected certificate is checked first, as a refused handshake also leaves no
            // response; a 404 gives ReceiverAvailableButNotComponent, and the body is kept only
            // for status 500 and above.
            return new BackendAvailabilityDto
            {
                AvailabilityType = request.IsCertificateRejected ? BackendAvailabilityType.InvalidCertificate
                    : request.IsTimedOut ? BackendAvailabilityType.Timeout
                    : request.Response == null ? BackendAvailabilityType.Unavailable
                    : request.Response.IsSuccessStatusCode ? BackendAvailabilityType.Available
                    : statusCode >= 500 ? BackendAvailabilityType.ServerCannotStart
                    : BackendAvailabilityType.ReceiverAvailableButNotComponent,
                CheckError = request.Error,
                CheckResponseContent = statusCode >= 500 ? request.Content : null,
                ServerCertificateValidationResult = request.ServerCertificateValidationResult,
            };
        }
    }
}
