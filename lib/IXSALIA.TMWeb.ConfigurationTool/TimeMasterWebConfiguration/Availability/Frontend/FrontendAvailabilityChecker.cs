using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Availability.Frontend
{
    public static class FrontendAvailabilityChecker
    {
        /// <summary>
        /// The frontend is recognised by the JSON object it serves as config.json.
        /// </summary>
        public static async Task<FrontendAvailabilityDto> GetFrontendAvailability(Uri frontendUri)
        {
            var request = await AvailabilityRequest.SendAsync(frontendUri, "config.json");

            // A success status whose body is not a JSON object, such as an HTML page, means
            // another server answers there.
            return new FrontendAvailabilityDto
            {
                AvailabilityType = request.IsCertificateRejected ? FrontendAvailabilityType.InvalidCertificate
                    : request.IsTimedOut ? FrontendAvailabilityType.Timeout
                    : request.Response == null ? FrontendAvailabilityType.Offline
                    : request.Response.IsSuccessStatusCode && IsJsonObject(request.Content) ? FrontendAvailabilityType.OnlineAndComponent
                    : FrontendAvailabilityType.OnlineButNotComponent,
                CheckError = request.Error,
                ServerCertificateValidationResult = request.ServerCertificateValidationResult,
            };
        }

        private static bool IsJsonObject(string content)
        {
            try
            {
                // Arrays, plain values, malformed text and null content all give false.
                return JToken.Parse(content) is JObject;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
