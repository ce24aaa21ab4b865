/*
 * Checks how TimeMasterWebInstallation reports missing configuration files, both for a setup
 * installation found under a root folder and for a manual installation given explicit frontend and
 * backend folders. Each test creates the missing file partway through and expects IsValid to
 * change, so the file checks are made again on every read.
 */
using System.IO;
using System.Linq;
using IXSALIA.TMWeb.Shared.Installation;
using Xunit;

namespace ConfigurationTool.Tests
{
    public class InstallationTests
    {
        [Fact]
        public void SetupInstallationReportsMissingUserConfigUntilItExists()
        {
            // Passing null for userConfig makes TestInstallation skip writing User.config, while
            // config.json and ConnectionStrings.config are still written.
            var test = new TestInstallation(userConfig: null);

            Assert.Equal(new[] { "User.config" }, test.Installation.NonAvailableBackendConfigurationFiles.Select(file => file.Name));
            Assert.Empty(test.Installation.NonAvailableFrontendConfigurationFiles);
            Assert.False(test.Installation.IsValid);

            File.WriteAllText(Path.Combine(test.Backend.FullName, "User.config"), "<appSettings />");

            Assert.Empty(test.Installation.NonAvailableBackendConfigurationFiles);
            Assert.True(test.Installation.IsValid);
        }

        [Fact]
        public void ManualInstallationUsesTheNamedFolders()
        {
            // Here config.json is left out, so only the frontend list should report a missing
            // file.
            var test = new TestInstallation(configJson: null);
            var installation = new TimeMasterWebInstallation(test.Frontend, test.Backend);

            Assert.Equal(new[] { "config.json" }, installation.NonAvailableFrontendConfigurationFiles.Select(file => file.Name));
            Assert.False(installation.IsValid);
            // UserConfig is expected to resolve inside the backend folder even though the backend
            // has no User.config check failing here.
            Assert.Equal(Path.Combine(test.Backend.FullName, "User.config"), installation.UserConfig.FullName);

            File.WriteAllText(Path.Combine(test.Frontend.FullName, "config.json"), "{}");

            Assert.True(installation.IsValid);
        }
    }
}
