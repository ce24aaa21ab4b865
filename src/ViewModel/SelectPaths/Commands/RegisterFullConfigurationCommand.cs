/*
 * Runs when the user confirms the selected installation paths. It builds an installation object
 * from the view model's path mode and paths. If a required path is missing or malformed, or any
 * expected configuration file is absent, it rejects the installation with an error message. Each
 * rejection returns before anything is stored or registered. Otherwise it stores a typed setup
 * path, reads the full configuration asynchronously, registers it in the Unity container and swaps
 * the selection window for the main window on the UI thread.
 */
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Configuration;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Main;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;
using IXSALIA.TMWeb.ConfigurationTool.UnityConfiguration;
using IXSALIA.TMWeb.Shared.Installation;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.SelectPaths.Commands
{
    public class RegisterFullConfigurationCommand : BaseAsyncCommand
    {
        private readonly SelectPathsViewModel viewModel;
        private static readonly ILogger logger = LoggingFactory.CreateLogger<RegisterFullConfigurationCommand>();

        public RegisterFullConfigurationCommand(SelectPathsViewModel viewModel)
        {
            CheckUtils.EnsureNotNull(viewModel);
            this.viewModel = viewModel;
        }

        public override async Task AsyncExecution(object parameter)
        {
            // Null here means a path required by the current mode is null or fails the Windows
            // path check. The helper logs the details.
            TimeMasterWebInstallation timeMasterWebInstallation = GetTimeMasterWebInstallationFromViewModel();
            if (timeMasterWebInstallation == null)
            {
                logger.Info("installation paths of view model are invalid");
                MessageBoxUtils.ShowError(Properties.SelectPathsWindow.SelectedInstallationIsInvalid);
                return;
            }

            // Paths that are well formed but lack configuration files pass the first check and are
            // rejected here.
            if (!IsTimeMasterWebInstallationValid(timeMasterWebInstallation))
            {
                logger.Info("TimeMaster Web installation from view model is invalid and will not be used: " +
                            timeMasterWebInstallation);
                MessageBoxUtils.ShowError(Properties.SelectPathsWindow.SelectedInstallationIsInvalid);
                return;
            }

            // a setup path typed into the box (not browsed) is stored here, once it is confirmed
            // valid, together with its mode (never stored while it kept its default), so the next
            // start finds it.
            if (viewModel.PathMode == PathModeType.SetupInstalltion)
            {
                // The DTO is read from ConfigurationProvider, changed, and then assigned back
                // through the same property, so the change is handed to the provider's setter.
                var selectedTimeMasterWebInstallation = ConfigurationProvider.SelectedTimeMasterWebInstallation;
                selectedTimeMasterWebInstallation.SetupInstallationPath = new DirectoryInfo(viewModel.SetupInstallationPath);
                selectedTimeMasterWebInstallation.PathMode = PathModeType.SetupInstalltion;
                ConfigurationProvider.SelectedTimeMasterWebInstallation = selectedTimeMasterWebInstallation;
            }

            logger.Info("use following TimeMaster Web installation: " + timeMasterWebInstallation);
            FullConfiguration fullConfiguration = new FullConfiguration(timeMasterWebInstallation);
            // The configuration is fully read before it is registered. If this await throws, the
            // exception skips both the registration and the opening of the main window.
            await fullConfiguration.ReadConfigurationAsync();
            UnityConfig.RegisterInstance(fullConfiguration);
            // Registration happens before this call, and this call resolves MainViewModel from the
            // same Unity container.
            OpenMainWindow();
        }

        private TimeMasterWebInstallation GetTimeMasterWebInstallationFromViewModel()
        {
            // Setup mode needs only the setup path; manual mode needs both the frontend and
            // backend paths. Each needed path must be non-null and pass
            // FileUtils.IsWindowsFilePathValid, otherwise null is returned. Any other PathModeType
            // throws NotImplementedException.
            switch (viewModel.PathMode)
            {
                case PathModeType.SetupInstalltion:
                    if (viewModel.SetupInstallationPath == null)
                        return null;
                    if (!FileUtils.IsWindowsFilePathValid(viewModel.SetupInstallationPath))
                    {
                        logger.Info("setup installation path is invalid: " + viewModel.SetupInstallationPath);
                        return null;
                    }
                    return new TimeMasterWebInstallation(new DirectoryInfo(viewModel.SetupInstallationPath));
                case PathModeType.ManualInstalltion:
                    if (viewModel.FrontendInstallationPath == null || viewModel.BackendInstallationPath == null)
                        return null;
                    if (!FileUtils.IsWindowsFilePathValid(viewModel.FrontendInstallationPath))
                    {
                        logger.Info("selected frontend installation path is invalid: " +
                                    viewModel.FrontendInstallationPath);
                        return null;
                    }
                    if (!FileUtils.IsWindowsFilePathValid(viewModel.BackendInstallationPath))
                    {
                        logger.Info("selected backend installation path is invalid: " +
                                    viewModel.BackendInstallationPath);
                        return null;
                    }
                    return new TimeMasterWebInstallation(new DirectoryInfo(viewModel.FrontendInstallationPath),
                        new DirectoryInfo(viewModel.BackendInstallationPath));
                default:
                    throw new System.NotImplementedException();
            }
        }

        private bool IsTimeMasterWebInstallationValid(TimeMasterWebInstallation installation)
        {
            CheckUtils.EnsureNotNull(installation);
            // The installation is valid only when both lists of unavailable configuration files
            // are empty, so one missing file on either the frontend or the backend side rejects
            // it.
            bool frontendNonAvailableFilesEmpty = installation.NonAvailableFrontendConfigurationFiles.Empty();
            bool backendNonAvailableFilesEmpty = installation.NonAvailableBackendConfigurationFiles.Empty();
            return frontendNonAvailableFilesEmpty && backendNonAvailableFilesEmpty;
        }

        private void OpenMainWindow()
        {
            // Dispatcher.Invoke runs the window work synchronously on the UI thread that owns the
            // windows. If the caller is already on that thread, the delegate runs directly.
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainViewModel mainViewModel = UnityConfig.Resolve<MainViewModel>();
                // If MainViewModel or the current main window is null, only a warning is logged
                // and the selection window stays open.
                if (mainViewModel == null)
                {
                    logger.Warn("instance of " + typeof(MainViewModel).Name + " via unity is null");
                    return;
                }
                Window selectConfigurationWindow = Application.Current.MainWindow;
                if (selectConfigurationWindow == null)
                {
                    logger.Warn("current window before opening main window is null");
                    return;
                }
                View.MainWindow mainWindow = new View.MainWindow(mainViewModel);
                // The main window is shown before the selection window is closed, so under WPF's
                // default shutdown mode the application is never left with zero open windows.
                // Application.Current.MainWindow is then pointed at the new window.
                mainWindow.Show();
                selectConfigurationWindow.Close();
                Application.Current.MainWindow = mainWindow;
            });
        }
    }
}
