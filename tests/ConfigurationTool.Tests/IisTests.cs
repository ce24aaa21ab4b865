/*
 * Exercises the IIS side of the configuration tool against the machine's real IIS configuration.
 * The tests cover reading existing sites into the deployment view model, creating the pool, site
 * and applications for a new deployment, deploying again into an existing site, and listing an
 * imported PFX certificate. Sites are added through ServerManager before the view model reads IIS.
 * The certificate test builds its PFX with the openssl command line and removes the certificate
 * from the machine store afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Configuration;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.DeployTmWeb;
using Microsoft.Web.Administration;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ConfigurationTool.Tests
{
    public class IisTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for every test, so each test gets its own temp
        /// folder with Frontend and Backend.
        /// </summary>
        private readonly TestInstallation test = new TestInstallation();

        [Fact]
        public void ReadingIisFillsSitesWithoutRootApplicationAndSelectsDefaultSite()
        {
            // Calling AddSite again on a later run returns the site that already exists instead of
            // adding a second one on port 80.
            var defaultSite = AddSite("Default Web Site", 80);
            defaultSite.Applications.Add("/Intranet", test.Root.FullName);
            AddSite("Second Site", 81);
            var viewModel = new DeployTmWebViewModel(test.Configuration);

            viewModel.ReadIisConfigurationCommand.Execute(null);

            var site = viewModel.ExistingSites.Single(existingSite => existingSite.Name == "Default Web Site");
            // The root application "/" is left out of SiteApplications, so only the added
            // "/Intranet" application is expected.
            Assert.Equal(new[] { "/Intranet" }, site.SiteApplications.Select(application => application.Path));
            Assert.Equal(80, site.Bindings.Single().Port);
            Assert.True(site.IsValid);
            // After reading, the view model is expected to preselect the site named "Default Web
            // Site" rather than the second site.
            Assert.Same(site, viewModel.SelectedSite);
            Assert.Contains(viewModel.ExistingSites, existingSite => existingSite.Name == "Second Site");
        }

        [Fact]
        public async Task NewSiteDeploymentCreatesPoolSiteApplicationsAndAddresses()
        {
            using (var configurator = new TimeMasterIisConfigurator())
            {
                // The configurator is disposed before the asserts so that its changes can be read
                // back through a separate ServerManager.
                configurator.AddTimemasterWebApplicationPool()
                    .AddTimeMasterWithDefaultSite(test.Backend.FullName, test.Frontend.FullName, Protocol.Http, 8090, null, null);
            }
            await test.Configuration.ConfigureComponentPathsAsync("server", "http", 8090, "http", 8090);

            var serverManager = new ServerManager();
            Assert.Equal("v4.0", serverManager.ApplicationPools["TimemasterWeb"].ManagedRuntimeVersion);
            var site = serverManager.Sites["Timemaster WEB"];
            Assert.Equal("http", site.Bindings.Single().Protocol);
            // An IIS binding string is address:port:host, so "*:8090:" means all addresses, port
            // 8090 and no host header.
            Assert.Equal("*:8090:", site.Bindings.Single().BindingInformation);
            // The site root points at the installation root, while the frontend and backend become
            // child applications that run in the TimemasterWeb pool.
            Assert.Equal(test.Root.FullName, site.Applications["/"].VirtualDirectories["/"].PhysicalPath);
            Assert.Equal(test.Frontend.FullName, site.Applications["/TimemasterWeb"].VirtualDirectories["/"].PhysicalPath);
            Assert.Equal("TimemasterWeb", site.Applications["/TimemasterWebBackend"].ApplicationPoolName);
            Assert.Equal("http://server:8090/TimemasterWebBackend/", (string)JObject.Parse(test.ConfigJson)["backendUrl"]);
        }

        [Fact]
        public void DeployingIntoExistingSiteTwiceLeavesOneApplicationEach()
        {
            // A GUID in the name gives each run its own site, so applications left over from
            // earlier runs cannot affect the count.
            var site = AddSite("Existing " + Guid.NewGuid(), 82);

            // Two passes check that AddFrontend and AddBackend reuse existing applications instead
            // of adding duplicates.
            for (int i = 0; i < 2; i++)
            {
                using (var configurator = new TimeMasterIisConfigurator())
                {
                    configurator.AddTimemasterWebApplicationPool().AddFrontend(site.Name, test.Frontend.FullName).AddBackend(site.Name, test.Backend.FullName).RestartAppPool();
                }
            }

            // "/" is the root application that IIS creates along with the site.
            Assert.Equal(new[] { "/", "/TimemasterWeb", "/TimemasterWebBackend" }, site.Applications.Select(application => application.Path));
            using (var configurator = new TimeMasterIisConfigurator())
            {
                // A null site name is expected to be rejected with ArgumentException.
                Assert.Throws<ArgumentException>(() => configurator.AddFrontend(null, test.Frontend.FullName));
            }
        }

        [Fact]
        public void ImportedPfxIsListedWithItsHash()
        {
            string pfx = Path.Combine(test.Root.FullName, "site.pfx");
            string key = Path.Combine(test.Root.FullName, "key.pem");
            string certificate = Path.Combine(test.Root.FullName, "certificate.pem");
            // Creates a self-signed RSA 2048 certificate with two DNS subject alternative names,
            // plus its unencrypted private key, valid for 30 days.
            Run($"req -x509 -newkey rsa:2048 -nodes -days 30 -subj /CN=tm.example.org -addext subjectAltName=DNS:tm.example.org,DNS:*.example.org -keyout {key} -out {certificate}");
            // Packs key and certificate into a password-protected PFX that uses SHA1 and 3DES for
            // its encryption and MAC.
            Run($"pkcs12 -export -inkey {key} -in {certificate} -out {pfx} -passout pass:secret -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1");
            var imported = new X509Certificate2(pfx, "secret");
            // GetCertHash returns the SHA-1 thumbprint bytes, which are used to find the same
            // certificate in the view model's list.
            byte[] hash = imported.GetCertHash();

            try
            {
                TimeMasterIisConfigurator.LoadCertificateFileIntoStore(pfx, "secret");
                var viewModel = new DeployTmWebViewModel(test.Configuration);
                viewModel.ReadIisConfigurationCommand.Execute(null);

                var listed = viewModel.Certificates.Single(certificateViewModel => certificateViewModel.CertificateHash.SequenceEqual(hash));
                Assert.Equal("My", listed.CertificateStore);
                // The subjects are expected in the same order as the subjectAltName entries.
                Assert.Equal(new[] { "tm.example.org", "*.example.org" }, listed.Subjects);
                // A wrong password must fail before anything is stored.
                Assert.Throws<System.Security.Cryptography.CryptographicException>(() => TimeMasterIisConfigurator.LoadCertificateFileIntoStore(pfx, "wrong"));
            }
            finally
            {
                // Removing the certificate from the LocalMachine My store in finally keeps imports
                // from piling up, even when an assert fails.
                using (var store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
                {
                    store.Open(OpenFlags.ReadWrite);
                    store.Remove(imported);
                }
            }
        }

        private Site AddSite(string name, int port)
        {
            return new ServerManager().Sites[name] ?? new ServerManager().Sites.Add(name, "http", $"*:{port}:", test.Root.FullName);
        }

        /// <summary>
        /// Runs openssl with the given arguments and fails the test on a nonzero exit code.
        /// </summary>
        private static void Run(string opensslArguments)
        {
            using (var process = Process.Start(new ProcessStartInfo("openssl", opensslArguments) { UseShellExecute = false, RedirectStandardError = true }))
            {
                // Draining stderr before WaitForExit keeps openssl from blocking on a full pipe
                // buffer.
                process.StandardError.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }
    }
}
