/*
 * Checks how the components view model classifies the frontend and backend addresses of a
 * configuration. Each test points both addresses of a TestInstallation configuration at a
 * TestServer, at no address or at a closed port. A TestServer is an HttpListener on a free
 * loopback port that answers every request from a function of the request path. CheckAsync runs
 * the availability command and polls until neither entry shows Discovering, so the assertions read
 * a finished result. Disposing the server closes the listener and ends its answer loop.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components;
using Xunit;

namespace ConfigurationTool.Tests
{
    public class AvailabilityTests
    {
        [Fact]
        public async Task ServedComponentsAreAvailable()
        {
            // Requests ending in /config.json get a JSON body with a backendUrl, and all others
            // get a 200 with OK; both addresses share this server, and on success the backend's
            // details are expected to be empty.
            using (var server = new TestServer(path => path.EndsWith("/config.json") ? (200, "{ \"backendUrl\": \"\" }") : (200, "OK")))
            {
                var viewModel = await CheckAsync(server.Uri, server.Uri);

                Assert.Equal(ComponentAvailabilityType.Available, viewModel.FrontendComponentEntry.Availability);
                Assert.Equal(ComponentAvailabilityType.Available, viewModel.BackendComponentEntry.Availability);
                Assert.Equal("", viewModel.BackendComponentEntry.AvailabilityDetails);
            }
        }

        [Fact]
        public async Task OtherAnswersAreRecognised()
        {
            // Only /api/status fails, with a 500 and an HTML page; every other path gets a 404
            // page, so the receiver answers but not as the component, and the backend's details
            // carry the 500 body verbatim.
            using (var server = new TestServer(path => path.EndsWith("/api/status") ? (500, "<!DOCTYPE html><p>cannot start</p>") : (404, "<html>IIS</html>")))
            {
                var viewModel = await CheckAsync(server.Uri, server.Uri);

                Assert.Equal(ComponentAvailabilityType.ReceiverAvailableButNotComponent, viewModel.FrontendComponentEntry.Availability);
                Assert.Equal(ComponentAvailabilityType.ServerCannotStart, viewModel.BackendComponentEntry.Availability);
                Assert.Equal("<!DOCTYPE html><p>cannot start</p>", viewModel.BackendComponentEntry.AvailabilityDetails);
                Assert.False(viewModel.IsConfigurationValid);
            }
        }

        [Fact]
        public async Task ClosedPortIsUnavailableAndMissingAddressUnknown()
        {
            // A missing frontend address gives Unknown rather than Unavailable; the backend port
            // was free a moment ago and nothing listens on it, so the connection fails and leaves
            // error details.
            var viewModel = await CheckAsync(null, new Uri($"http://127.0.0.1:{TestServer.GetFreePort()}/TimemasterWebBackend/"));

            Assert.Equal(ComponentAvailabilityType.Unknown, viewModel.FrontendComponentEntry.Availability);
            Assert.Equal(ComponentAvailabilityType.Unavailable, viewModel.BackendComponentEntry.Availability);
            Assert.NotEqual("", viewModel.BackendComponentEntry.AvailabilityDetails);
        }

        /// <summary>
        /// Builds a view model over a fresh configuration with the two addresses replaced; a null
        /// address is passed through as it is.
        /// </summary>
        private static async Task<ComponentsViewModel> CheckAsync(Uri frontendUri, Uri backendUri)
        {
            var configuration = new TestInstallation().Configuration;
            configuration.UrlConfiguration.FrontendUri = frontendUri;
            configuration.UrlConfiguration.BackendUri = backendUri;

            var viewModel = new ComponentsViewModel(configuration);
            // Only the newest check of all view models publishes its result. The constructor's own
            // check, when it starts after this one, publishes it a moment later; a check left over
            // from an earlier test's view model that starts late drops it, so the check is repeated.
            for (int attempt = 0; attempt < 5; attempt++)
            {
                await viewModel.CheckAvailabilityOfAllComponentsCommand.ExecuteAsync(null);
                // Each attempt waits at most 30 × 100 ms = 3 s, so the five attempts bound the
                // whole wait to about 15 s plus the command runs.
                for (int wait = 0; wait < 30 && IsDiscovering(viewModel); wait++)
                {
                    await Task.Delay(100);
                }

                if (!IsDiscovering(viewModel))
                {
                    break;
                }
            }

            // Can return with an entry still Discovering after all five attempts; the callers'
            // assertions then fail on that value.
            return viewModel;
        }

        private static bool IsDiscovering(ComponentsViewModel viewModel) =>
            viewModel.FrontendComponentEntry.Availability == ComponentAvailabilityType.Discovering
            || viewModel.BackendComponentEntry.Availability == ComponentAvailabilityType.Discovering;

        /// <summary>
        /// An HTTP server on 127.0.0.1 that answers each path with the given status and body.
        /// </summary>
        private sealed class TestServer : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();

            public TestServer(Func<string, (int Status, string Body)> answer)
            {
                Uri = new Uri($"http://127.0.0.1:{GetFreePort()}/app/");
                listener.Prefixes.Add(Uri.AbsoluteUri);
                listener.Start();
                // Serves requests one at a time on a pool thread while the listener runs; the path
                // passed to answer is absolute, e.g. /app/config.json, which is why the answer
                // functions match on suffixes.
                Task.Run(async () =>
                {
                    while (listener.IsListening)
                    {
                        var context = await listener.GetContextAsync();
                        var (status, body) = answer(context.Request.Url.AbsolutePath);
                        byte[] bytes = Encoding.UTF8.GetBytes(body);
                        context.Response.StatusCode = status;
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                });
            }

            public Uri Uri { get; }

            /// <summary>
            /// Binding to port 0 lets the system pick an unused loopback port; the listener stops
            /// at once so that the caller can bind that port itself.
            /// </summary>
            public static int GetFreePort()
            {
                var socket = new TcpListener(IPAddress.Loopback, 0);
                socket.Start();
                int port = ((IPEndPoint)socket.LocalEndpoint).Port;
                socket.Stop();
                return port;
            }

            /// <summary>
            /// Closing the listener makes IsListening false, which ends the answer loop.
            /// </summary>
            public void Dispose() => listener.Close();
        }
    }
}
