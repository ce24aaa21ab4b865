using System;
using System.IO;
using System.Threading.Tasks;
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Features;
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.StartManager;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components;
using Xunit;

namespace ConfigurationTool.Tests
{
    /// <summary>
    /// Runs the DISM stand-in stubs/dism/dism.exe from PATH, with a fresh state file.
    /// </summary>
    public class IisFeatureTests : IDisposable
    {
        /// <summary>
        /// Found once per test run by walking up from the test output folder.
        /// </summary>
        private static readonly string dismFolder = FindDismFolder();

        /// <summary>
        /// Captured before the constructor changes PATH, so that Dispose and
        /// MissingDismCannotBeInitialized can restore it.
        /// </summary>
        private readonly string originalPath = Environment.GetEnvironmentVariable("PATH");

        /// <summary>
        /// A new GUID for each test instance gives each test its own state file.
        /// </summary>
        private readonly string stateFile = Path.Combine(Path.GetTempPath(), "dism-state-" + Guid.NewGuid().ToString("N"));

        public IisFeatureTests()
        {
            Environment.SetEnvironmentVariable("PATH", dismFolder + Path.PathSeparator + originalPath);
            Environment.SetEnvironmentVariable("DISM_STATE", stateFile);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("PATH", originalPath);
            // Setting the variable to null deletes it.
            Environment.SetEnvironmentVariable("DISM_STATE", null);
        }

        [Fact]
        public async Task FeaturesAreDisabledThenEnabledAfterActivation()
        {
            var viewModel = new ComponentsViewModel(new TestInstallation().Configuration);

            await viewModel.GetIisFeatureActivationCommand.ExecuteAsync(null);
            Assert.Equal(IisFeaturesActivationStateType.Disabled, viewModel.IisFeaturesActivationState);

            var manager = new IisFeatureManager();
            double progress = 0;
            // Keeps the last reported value; after a successful activation that value must be 1.
            manager.ProgressChanged += (sender, args) => progress = args.ProgressInPercent;
            Assert.Equal(DismFeatureActivationResultType.Success, await manager.ActivateAllIisFeaturesAsync());
            Assert.Equal(1, progress);

            await viewModel.GetIisFeatureActivationCommand.ExecuteAsync(null);
            Assert.Equal(IisFeaturesActivationStateType.Enabled, viewModel.IisFeaturesActivationState);
        }

        [Fact]
        public async Task PendingFeatureNeedsRestart()
        {
            // Presets one feature as pending before activation; both the activation and the view
            // model must then report that a restart is needed.
            File.WriteAllText(stateFile, "IIS-ASPNET45=Enable Pending\n");
            var viewModel = new ComponentsViewModel(new TestInstallation().Configuration);

            Assert.Equal(DismFeatureActivationResultType.SuccessButRestartIsRequired, await new IisFeatureManager().ActivateAllIisFeaturesAsync());

            await viewModel.GetIisFeatureActivationCommand.ExecuteAsync(null);
            Assert.Equal(IisFeaturesActivationStateType.EnabledButRestartIsRequired, viewModel.IisFeaturesActivationState);
        }

        [Fact]
        public async Task MissingDismCannotBeInitialized()
        {
            Environment.SetEnvironmentVariable("PATH", originalPath);

            Assert.Equal(DismFeatureActivationResultType.DismCouldNotBeInitialized, await new IisFeatureManager().ActivateAllIisFeaturesAsync());
        }

        [Fact]
        public void IisManagerNeedsItsFeatureAndExecutable()
        {
            // With nothing written to the state file, IIS Manager counts as not installed.
            Assert.Equal(StartIisManagerStatusType.FeatureIsNotInstalled, IisManagerStarter.StartIisManager());

            File.WriteAllText(stateFile, "IIS-ManagementConsole=Enabled\n");

            // With the feature marked as enabled, the starter goes on to look for the executable
            // and does not find it.
            Assert.Equal(StartIisManagerStatusType.ExecutableNotFoundError, IisManagerStarter.StartIisManager());
        }

        /// <summary>
        /// Climbs parent folders until one contains stubs/dism; if none does, Parent becomes null
        /// and the loop throws a NullReferenceException.
        /// </summary>
        private static string FindDismFolder()
        {
            var directory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(directory.FullName, "stubs", "dism")))
            {
                directory = directory.Parent;
            }

            return Path.Combine(directory.FullName, "stubs", "dism");
        }
    }
}
