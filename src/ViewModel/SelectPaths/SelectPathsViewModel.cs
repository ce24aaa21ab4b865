/*
 * Backs the window where the user picks a TimeMaster Web installation, either as one setup
 * directory or as separate frontend and backend directories. It starts from the DTO held by
 * ConfigurationProvider and copies its paths and mode into bindable properties. It then creates
 * the window's commands and overwrites the setup path with whatever
 * TimeMasterWebInstallationFinder detects. Changes to the mode, frontend path or backend path are
 * written into that DTO and stored at once; the setup path is stored only by the commands.
 * IsSelectionValid reports whether the current mode has the paths it needs.
 */
using System;
using System.IO;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Configuration;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Dto;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.SelectPaths.Commands;
using IXSALIA.TMWeb.Shared.Installation;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.SelectPaths
{
    public class SelectPathsViewModel : BaseViewModel
    {
        private readonly SelectedTimeMasterWebInstallationDto selectedTimeMasterWebInstallation;
        private static readonly ILogger logger = LoggingFactory.CreateLogger<SelectPathsViewModel>();

        private string setupInstallationPath;
        private string frontendInstallationPath;
        private string backendInstallationPath;
        private SelectDirectoryCommand selectDirectoryCommand;
        private RegisterFullConfigurationCommand registerFullConfigurationCommand;
        private OpenInfoWindowCommand openInfoWindowCommand;
        private OpenLogFilesDirectoryCommand openLogFilesDirectoryCommand;
        private CloseWindowCommand closeWindowCommand;
        /// <summary>
        /// The default equals the fallback mode. So when the imported mode is SetupInstalltion, the
        /// field does not change and the PathMode setter returns before writing the DTO.
        /// </summary>
        private PathModeType pathMode = PathModeType.SetupInstalltion;

        public SelectPathsViewModel()
        {
            selectedTimeMasterWebInstallation = ConfigurationProvider.SelectedTimeMasterWebInstallation;
            ImportSelectedTimeMasterWebInstallation();
            InitCommands();
            // Runs last, so a detected installation replaces any setup path imported from the DTO.
            // If the finder returns null, the setup path becomes null even when one was stored.
            ReadSetupInstallationPath();
        }

        public SelectDirectoryCommand SelectDirectoryCommand
        {
            get => selectDirectoryCommand;
            set
            {
                if (Equals(selectDirectoryCommand, value)) return;
                selectDirectoryCommand = value;
                OnPropertyChanged(nameof(SelectDirectoryCommand));
            }
        }

        public RegisterFullConfigurationCommand RegisterFullConfigurationCommand
        {
            get => registerFullConfigurationCommand;
            set
            {
                if (Equals(registerFullConfigurationCommand, value)) return;
                registerFullConfigurationCommand = value;
                OnPropertyChanged(nameof(RegisterFullConfigurationCommand));
            }
        }

        public OpenInfoWindowCommand OpenInfoWindowCommand
        {
            get => openInfoWindowCommand;
            set
            {
                if (Equals(openInfoWindowCommand, value)) return;
                openInfoWindowCommand = value;
                OnPropertyChanged(nameof(OpenInfoWindowCommand));
            }
        }

        public OpenLogFilesDirectoryCommand OpenLogFilesDirectoryCommand
        {
            get => openLogFilesDirectoryCommand;
            set
            {
                if (Equals(openLogFilesDirectoryCommand, value)) return;
                openLogFilesDirectoryCommand = value;
                OnPropertyChanged(nameof(OpenLogFilesDirectoryCommand));
            }
        }

        public CloseWindowCommand CloseWindowCommand
        {
            get => closeWindowCommand;
            set
            {
                if (Equals(closeWindowCommand, value)) return;
                closeWindowCommand = value;
                OnPropertyChanged(nameof(CloseWindowCommand));
            }
        }

        public bool IsSelectionValid
        {
            get
            {
                // Checks only that the needed strings are non-empty, not that they are valid
                // paths; RegisterFullConfigurationCommand checks validity on confirmation.
                // Example: manual mode with a frontend path and an empty backend path gives false.
                switch (PathMode)
                {
                    case PathModeType.SetupInstalltion:
                        return IsSetupInstalled;
                    case PathModeType.ManualInstalltion:
                        return !string.IsNullOrEmpty(FrontendInstallationPath) &&
                               !string.IsNullOrEmpty(BackendInstallationPath);
                    default:
                        logger.Warn("cannot get " + nameof(IsSelectionValid) + " for unknown enum value " + PathMode);
                        return false;
                }
            }
        }

        public string SetupInstallationPath
        {
            get => setupInstallationPath;
            set
            {
                // IsSetupInstalled and IsSelectionValid are derived from this path, so they get
                // notified too. This setter never writes the DTO; SelectDirectoryCommand does that
                // itself, and RegisterFullConfigurationCommand stores a typed path once confirmed.
                if (string.Equals(setupInstallationPath, value, StringComparison.Ordinal)) return;
                setupInstallationPath = value;
                OnPropertyChanged(nameof(IsSetupInstalled));
                OnPropertyChanged(nameof(SetupInstallationPath));
                OnPropertyChanged(nameof(IsSelectionValid));
            }
        }

        /// <summary>
        /// True for any non-empty string, whether the path was found by the finder, browsed or
        /// typed.
        /// </summary>
        public bool IsSetupInstalled => !string.IsNullOrEmpty(SetupInstallationPath);

        public string FrontendInstallationPath
        {
            get => frontendInstallationPath;
            set
            {
                if (string.Equals(frontendInstallationPath, value, StringComparison.Ordinal)) return;
                frontendInstallationPath = value;
                OnPropertyChanged(nameof(FrontendInstallationPath));
                OnPropertyChanged(nameof(IsSelectionValid));
                // new DirectoryInfo throws, for example for null or an empty string. The exception
                // is swallowed: the text box keeps the typed value, while the DTO keeps its
                // previous directory and nothing is stored.
                try
                {
                    selectedTimeMasterWebInstallation.FrontendInstallationPath = new DirectoryInfo(value);
                    ConfigurationProvider.SelectedTimeMasterWebInstallation = selectedTimeMasterWebInstallation;
                }
                catch
                {
                    // ignored
                }
            }
        }

        public string BackendInstallationPath
        {
            get => backendInstallationPath;
            set
            {
                if (string.Equals(backendInstallationPath, value, StringComparison.Ordinal)) return;
                backendInstallationPath = value;
                OnPropertyChanged(nameof(BackendInstallationPath));
                OnPropertyChanged(nameof(IsSelectionValid));
                // Same write-through as the frontend path: the DTO changes only when the string
                // forms a DirectoryInfo.
                try
                {
                    selectedTimeMasterWebInstallation.BackendInstallationPath = new DirectoryInfo(value);
                    ConfigurationProvider.SelectedTimeMasterWebInstallation = selectedTimeMasterWebInstallation;
                }
                catch
                {
                    // ignored
                }
            }
        }

        public PathModeType PathMode
        {
            get => pathMode;
            set
            {
                if (pathMode == value) return;
                pathMode = value;
                // IsSelectionValid depends on the mode, so it is notified along with PathMode. The
                // new mode is then written into the DTO and stored immediately.
                OnPropertyChanged(nameof(IsSelectionValid));
                OnPropertyChanged(nameof(PathMode));
                selectedTimeMasterWebInstallation.PathMode = value;
                ConfigurationProvider.SelectedTimeMasterWebInstallation = selectedTimeMasterWebInstallation;
            }
        }

        private void ImportSelectedTimeMasterWebInstallation()
        {
            // Missing DTO paths become empty strings rather than null. Assigning through the
            // setters raises notifications. For frontend and backend, it also writes the same
            // value back into the DTO and stores it, except that an empty string fails
            // DirectoryInfo construction and is not stored.
            SetupInstallationPath = selectedTimeMasterWebInstallation.SetupInstallationPath?.FullName ?? string.Empty;
            FrontendInstallationPath = selectedTimeMasterWebInstallation.FrontendInstallationPath?.FullName ?? string.Empty;
            BackendInstallationPath = selectedTimeMasterWebInstallation.BackendInstallationPath?.FullName ?? string.Empty;
            // A stored mode that is null, or is not a defined PathModeType member such as a number
            // outside the enum, falls back to SetupInstalltion.
            if (selectedTimeMasterWebInstallation.PathMode != null &&
                EnumUtils.IsDefined<PathModeType>(selectedTimeMasterWebInstallation.PathMode.Value))
                PathMode = selectedTimeMasterWebInstallation.PathMode ?? PathModeType.SetupInstalltion;
            else
                PathMode = PathModeType.SetupInstalltion;
        }

        private void InitCommands()
        {
            // SelectDirectoryCommand receives the same DTO instance this view model writes to, so
            // both work on one shared selection.
            SelectDirectoryCommand = new SelectDirectoryCommand(this, selectedTimeMasterWebInstallation);
            RegisterFullConfigurationCommand = new RegisterFullConfigurationCommand(this);
            OpenInfoWindowCommand = new OpenInfoWindowCommand();
            OpenLogFilesDirectoryCommand = new OpenLogFilesDirectoryCommand();
            CloseWindowCommand = new CloseWindowCommand(this);
        }

        private void ReadSetupInstallationPath()
        {
            DirectoryInfo installationDir = TimeMasterWebInstallationFinder.FindInstallation();
            // A null result from the finder clears the setup path, which makes IsSetupInstalled
            // false.
            SetupInstallationPath = installationDir?.FullName;
        }
    }
}
