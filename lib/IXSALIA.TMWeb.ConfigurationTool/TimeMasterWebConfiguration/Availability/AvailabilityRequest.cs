using System;
using System.Net.Http;
using System.Threading.Tasks;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Availability.ServerCertificateValidation;

namespace IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Availability
{
    /// <summary>
    /// One GET with a 10 s timeout that records how the server certificate was validated.
    /// </summary>
    internal class AvailabilityRequest
    {
        private static readonly TimeSpan timeout = TimeSpan.FromSeconds(10);

        public ServerCertificateValidationResultDto ServerCertificateValidationResult { get; private set; }

        public HttpResponseMessage Response { get; private set; }

        public string Content { get; private set; }

        public bool IsTimedOut { get; private set; }

        /// <summary>
        /// Null, as for plain http where the callback never runs, does not count as a rejection.
        /// </summary>
        public bool IsCertificateRejected => ServerCertificateValidationResult?.WasSuccessful == false;

        public Exception Error { get; private set; }

        public static async Task<AvailabilityRequest> SendAsync(Uri componentUri, string relativePath)
        {
            var request = new AvailabilityRequest();
            var handler = new HttpClientHandler
            {
                ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) =>
                {
                    // Replaces the default validation: the request goes on only when WasSuccessful
                    // is true.
                    request.ServerCertificateValidationResult = new ServerCertificateValidationResultDto(errors, chain);
                    return request.ServerCertificateValidationResult.WasSuccessful;
                }
            };

            // The handler is disposed together with the client.
            using (var client = new HttpClient(handler) { Timeout = timeout })
            {
                try
                {
                    request.Response = await client.GetAsync(new Uri(componentUri.AbsoluteUri.TrimEnd('/') + "/" + relativePath));
                    // The body is read for every status code, errors included.
                    request.Content = await request.Response.Content.ReadAsStringAsync();
                }
                catch (TaskCanceledException e)
                {
                    // HttpClient reports its own Timeout as a TaskCanceledException.
                    request.IsTimedOut = true;
                    request.Error = e;
                }
                catch (Exception e)
                {
                    // no connection, or it broke off
                    request.Error = e;
                }
            }

            return request;
        }
    }
}
