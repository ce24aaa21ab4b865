/*
 * Checks that the selected installation round-trips through ConfigurationProvider, which stores it
 * as a string in Settings.Default.SelectedTimeMasterWebInstallation. One test writes a manual
 * selection, reloads the settings and reads the selection back. The other stores an empty,
 * malformed or "null" string and expects a fresh, invalid instance instead of null or an
 * exception.
 */
using System.IO;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Configuration;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Dto;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.SelectPaths;
using Xunit;

namespace ConfigurationTool.Tests
{
    public class ConfigurationProviderTests
    {
        [Fact]
        public void ManualSelectionSurvivesSaveAndFreshRead()
        {
            ConfigurationProvider.SelectedTimeMasterWebInstallation = new SelectedTimeMasterWebInstallationDto
            {
                PathMode = PathModeType.ManualInstalltion,
                FrontendInstallationPath = new DirectoryInfo("/srv/tmweb/Frontend"),
                BackendInstallationPath = new DirectoryInfo("/srv/tmweb/Backend"),
            };
            // Reload drops the in-memory settings values, so the read below must come from what
            // the setter saved.
            Settings.Default.Reload();

            var read = ConfigurationProvider.SelectedTimeMasterWebInstallation;

            Assert.Equal(PathModeType.ManualInstalltion, read.PathMode);
            // Paths are compared by FullName because DirectoryInfo has no value equality.
            Assert.Equal(new DirectoryInfo("/srv/tmweb/Frontend").FullName, read.FrontendInstallationPath.FullName);
            Assert.Equal(new DirectoryInfo("/srv/tmweb/Backend").FullName, read.BackendInstallationPath.FullName);
            Assert.True(read.IsValid);
        }

        [Theory]
        [InlineData("")]
        [InlineData("{ not json")]
        [InlineData("null")]
        public void EmptyOrBrokenStoredValueReadsAsNewInstance(string stored)
        {
            // Writes the raw stored string directly and so bypasses the provider's setter.
            Settings.Default.SelectedTimeMasterWebInstallation = stored;

            var read = ConfigurationProvider.SelectedTimeMasterWebInstallation;

            Assert.NotNull(read);
            Assert.Null(read.PathMode);
            Assert.False(read.IsValid);
        }
    }
}
