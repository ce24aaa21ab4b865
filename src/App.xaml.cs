/*
 * Starts the configuration tool, logs its start and exit, and chooses the first window. At startup
 * the stored installation selection may first be replaced by a detected setup installation. The
 * selected installation's configuration is then read and repaired by three independent steps. If
 * the installation is valid, the configuration is registered in UnityConfig and the main window
 * opens; otherwise the path selection window opens. Any exception during the check counts as "no
 * valid installation".
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Configuration;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Dto;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.SelectPaths;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;
using IXSALIA.TMWeb.ConfigurationTool.UnityConfiguration;
using IXSALIA.TMWeb.Shared.Installation;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware
{
    public partial class App : Application
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<App>();

        /// <summary>
        /// Because the method is async void, base startup has finished before any window exists;
        /// the first window is created only after the installation check completes.
        /// </summary>
        protected override async void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // Set before any window exists: a text box bound with UpdateSourceTrigger=PropertyChanged
            // (the address in EditUriWindow) keeps what is typed instead of the normalised value.
            FrameworkCompatibilityPreferences.KeepTextBoxDisplaySynchronizedWithTextProperty = false;

            logger.Info("***");
            logger.Info($"*** started configuration tool (version: {Assembly.GetExecutingAssembly().GetName().Version})");
            logger.Info("***");

            // One selection object is read here and passed to both steps, so the check sees any
            // path mode or setup path that the update step just changed.
            var selectedTimeMasterWebInstallation = ConfigurationProvider.SelectedTimeMasterWebInstallation;

            UpdateInstallationDirectoryInConfiguration(selectedTimeMasterWebInstallation);

            bool isValidTimemasterWebInstallationRegistered;

            try
            {
                // Exceptions thrown here, such as one for an unsupported path mode, are caught
                // below and lead to the path selection window.
                isValidTimemasterWebInstallationRegistered = await IsValidTimemasterWebInstallationRegistered(selectedTimeMasterWebInstallation);
            }
            catch (Exception ex)
            {
                logger.Error("cannot check for valid installation", ex);
                isValidTimemasterWebInstallationRegistered = false;
            }

            if (isValidTimemasterWebInstallationRegistered)
            {
                // The main view model is resolved only after
                // IsValidTimemasterWebInstallationRegistered has registered the configuration
                // instance.
                Current.MainWindow = new MainWindow(UnityConfig.Resolve<ViewModel.Main.MainViewModel>());
                Current.MainWindow.Show();
            }
            else
            {
                // Shown when the selection is invalid, the installation is invalid, or the check
                // threw, so the user can choose the paths again.
                Current.MainWindow = new SelectPathsWindow(UnityConfig.Resolve<ViewModel.SelectPaths.SelectPathsViewModel>());
                Current.MainWindow.Show();
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            logger.Info("***");
            logger.Info("*** configuration tool terminated");
            logger.Info("***");

            base.OnExit(e);
        }

        /// <summary>
        /// Example: the stored setup path C:\old no longer exists and D:\new is detected, so the
        /// selection becomes D:\new in setup mode and is written back. If nothing is detected, the
        /// missing stored path is replaced by null.
        /// </summary>
        private void UpdateInstallationDirectoryInConfiguration(SelectedTimeMasterWebInstallationDto selectedTimeMasterWebInstallation)
        {
            var detectedInstallation = TimeMasterWebInstallationFinder.FindInstallation();
            var registeredInstallation = selectedTimeMasterWebInstallation?.SetupInstallationPath;

            // A detected installation replaces the stored one only when no setup path is stored or
            // the stored path no longer exists; an existing stored path and a complete manual
            // selection always win.
            if (!(selectedTimeMasterWebInstallation.PathMode == PathModeType.ManualInstalltion && selectedTimeMasterWebInstallation.IsValid) &&
                (selectedTimeMasterWebInstallation.SetupInstallationPath == null || !selectedTimeMasterWebInstallation.SetupInstallationPath.Exists))
            {
                // no installation registered yet
                if (detectedInstallation?.FullName != registeredInstallation?.FullName)
                {
                    // found another installation
                    logger.Info("found new installation and preselect it: " + (detectedInstallation?.FullName ?? "-") + ", old installation: " + (registeredInstallation?.FullName ?? "-"));

                    // Reached only when the full names differ. Two nulls compare equal, so nothing
                    // is written when there is neither a stored path nor a detected one.
                    selectedTimeMasterWebInstallation.SetupInstallationPath = detectedInstallation;
                    selectedTimeMasterWebInstallation.PathMode = PathModeType.SetupInstalltion;

                    // Writes the changed selection back through ConfigurationProvider, so the
                    // stored selection matches what is checked next.
                    ConfigurationProvider.SelectedTimeMasterWebInstallation = selectedTimeMasterWebInstallation;
                }
            }
        }

        /// <summary>
        /// Reading and repair failures are only logged, so the result depends on the selection's
        /// IsValid and the installation's IsValid. Returns true only after registering the
        /// configuration as a side effect.
        /// </summary>
        private async Task<bool> IsValidTimemasterWebInstallationRegistered(SelectedTimeMasterWebInstallationDto selectedTimeMasterWebInstallation)
        {
            if (selectedTimeMasterWebInstallation?.IsValid == false)
            {
                return false;
            }

            TimeMasterWebInstallation timeMasterWebInstallation;

            // Setup mode builds the installation from one directory, while manual mode uses
            // separate frontend and backend paths.
            switch (selectedTimeMasterWebInstallation.PathMode)
            {
                case PathModeType.SetupInstalltion:
                    timeMasterWebInstallation = new TimeMasterWebInstallation(selectedTimeMasterWebInstallation.SetupInstallationPath);
                    break;

                case PathModeType.ManualInstalltion:
                    timeMasterWebInstallation = new TimeMasterWebInstallation(selectedTimeMasterWebInstallation.FrontendInstallationPath, selectedTimeMasterWebInstallation.BackendInstallationPath);
                    break;

                default:
                    throw new InvalidOperationException("unsupported path mode");
            }

            logger.Info($"auto load Timemaster Web installation: {selectedTimeMasterWebInstallation}");

            var fullConfiguration = new FullConfiguration(timeMasterWebInstallation);

            try
            {
                // A read failure is logged but not rethrown, so the repair steps and the validity
                // check still run.
                await fullConfiguration.ReadConfigurationAsync();
            }
            catch (Exception ex)
            {
                logger.Error($"cannot read configuration from TMWeb installation (path = {timeMasterWebInstallation})", ex);
            }

            // The repairs run before the validity check, so they are attempted even for an
            // installation that is then rejected.
            await TryFixingSetupBugs(fullConfiguration);

            if (!timeMasterWebInstallation.IsValid)
            {
                return false;
            }

            // Only the configuration of a valid installation is put into UnityConfig for later
            // resolution.
            UnityConfig.RegisterInstance(fullConfiguration);

            return true;
        }

        /// <summary>
        /// Each step has its own try/catch, so a failure is logged and the remaining steps still
        /// run. Ensuring that config.json exists comes last, after migration and restore have had
        /// their chance to provide it.
        /// </summary>
        private async Task TryFixingSetupBugs(FullConfiguration fullConfiguration)
        {
            CheckUtils.EnsureNotNull(fullConfiguration);

            // 1.9 => 1.10 handle upgrade from old config.js to new config.json file
            try
            {
                await fullConfiguration.HandleConfigJsMigrationAsync();
            }
            catch (Exception ex)
            {
                logger.Error("cannot handle migration from config.js to config.json", ex);
            }

            // 1.9 => 1.10 setup bug after 1.9 deinstallation
            //    => will delete config.json from server although web site is installed grater 1.9
            try
            {
                await fullConfiguration.RestoreDeletedConfigJsonAfter1Dot9DeinstallationAsync();
            }
            catch (Exception ex)
            {
                logger.Error("cannot try to restore deleted config json file after deinstallation of 1.9", ex);
            }

            // 1.9 => 1.10 setup does not create config.json on installation
            try
            {
                await fullConfiguration.EnsureExistingConfigJson();
            }
            catch (Exception ex)
            {
                logger.Error("cannot ensure created config.json", ex);
            }
        }

        /// <summary>
        /// Only logs the exception; Handled is left false, so WPF's default handling of the
        /// unhandled exception still applies.
        /// </summary>
        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            logger.Error("unhandled exception crashed the app", e.Exception);
        }
    }
}
