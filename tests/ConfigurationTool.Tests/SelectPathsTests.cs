/*
 * Checks that the SelectPathsViewModel resolved from the Unity container picks up the installation
 * selection stored in the static ConfigurationProvider. It then checks that changing PathMode on
 * the view model writes the new mode back to that store, while the stored paths are kept.
 */
using System.IO;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Configuration;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Dto;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.SelectPaths;
using IXSALIA.TMWeb.ConfigurationTool.UnityConfiguration;
using Xunit;

namespace ConfigurationTool.Tests
{
    public class SelectPathsTests
    {
        [Fact]
        public void ResolvedViewModelRestoresStoredManualSelectionAndWritesModeBack()
        {
            var test = new TestInstallation();
            // The selection has to be stored before Resolve, since the view model is expected to
            // read it when it is built.
            ConfigurationProvider.SelectedTimeMasterWebInstallation = new SelectedTimeMasterWebInstallationDto
            {
                PathMode = PathModeType.ManualInstalltion,
                FrontendInstallationPath = test.Frontend,
                BackendInstallationPath = test.Backend,
            };

            var viewModel = UnityConfig.Resolve<SelectPathsViewModel>();

            Assert.Equal(PathModeType.ManualInstalltion, viewModel.PathMode);
            Assert.Equal(test.Frontend.FullName, viewModel.FrontendInstallationPath);
            Assert.Equal(test.Backend.FullName, viewModel.BackendInstallationPath);
            Assert.True(viewModel.IsSelectionValid);

            // Switching to setup mode is expected to update the stored DTO at once, with no
            // separate save call.
            viewModel.PathMode = PathModeType.SetupInstalltion;

            var stored = ConfigurationProvider.SelectedTimeMasterWebInstallation;
            Assert.Equal(PathModeType.SetupInstalltion, stored.PathMode);
            // The backend path is expected to survive the mode change.
            Assert.Equal(test.Backend.FullName, stored.BackendInstallationPath.FullName);
        }
    }
}
