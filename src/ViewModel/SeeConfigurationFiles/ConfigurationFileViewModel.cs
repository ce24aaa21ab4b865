/*
 * Wraps one configuration file for display. The constructor copies the file's name and full path
 * into change-notifying properties and sorts the file by name into one of three
 * ConfigurationFileType values. It also creates a command for opening the file in Windows
 * Explorer. A file name outside the three known ones makes construction throw.
 */
using System.IO;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.SeeConfigurationFiles
{
    public class ConfigurationFileViewModel : BaseViewModel
    {
        private OpenFileInWindowsExplorerCommand openInFileExplorerCommand;

        private ConfigurationFileType configurationFileType;
        private string name;
        private string fullName;

        /// <summary>
        /// Set only in the constructor. Name, FullName and ConfigurationFileType are copied from it
        /// once and do not follow later changes to the file.
        /// </summary>
        public FileInfo FileInfo { get; }

        public ConfigurationFileViewModel(FileInfo fileInfo)
        {
            FileInfo = fileInfo;
            InitCommands();
            ImportFileInfo();
        }

        public OpenFileInWindowsExplorerCommand OpenInFileExplorerCommand
        {
            get => openInFileExplorerCommand;
            set
            {
                if (Equals(openInFileExplorerCommand, value)) return;
                openInFileExplorerCommand = value;
                OnPropertyChanged(nameof(OpenInFileExplorerCommand));
            }
        }

        public ConfigurationFileType ConfigurationFileType
        {
            get => configurationFileType;
            set
            {
                if (configurationFileType == value) return;
                configurationFileType = value;
                OnPropertyChanged(nameof(ConfigurationFileType));
            }
        }

        public string Name
        {
            get => name;
            set
            {
                // Ordinal comparison, so a change in letter case alone, such as "User.config" to
                // "user.config", still counts as a change and raises PropertyChanged.
                if (string.Equals(name, value, System.StringComparison.Ordinal)) return;
                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public string FullName
        {
            get => fullName;
            set
            {
                if (string.Equals(fullName, value, System.StringComparison.Ordinal)) return;
                fullName = value;
                OnPropertyChanged(nameof(FullName));
            }
        }

        private static ConfigurationFileType GetConfigurationFileTypeFromFileInfo(FileInfo fileInfo)
        {
            CheckUtils.EnsureNotNull(fileInfo);
            // The bare file name is lower-cased before matching, so "Config.JSON" maps to
            // ConfigJson. The directory part of the path is never compared.
            switch (fileInfo.Name.ToLower())
            {
                case "config.json":
                    return ConfigurationFileType.ConfigJson;
                case "user.config":
                    return ConfigurationFileType.UserConfig;
                case "connectionstrings.config":
                    return ConfigurationFileType.ConnectionStringsConfig;
                default:
                    // Any other name, for example "app.config", throws NotImplementedException,
                    // and that exception propagates out of the constructor.
                    throw new System.NotImplementedException();
            }
        }

        private void InitCommands()
        {
            OpenInFileExplorerCommand = new OpenFileInWindowsExplorerCommand();
        }

        private void ImportFileInfo()
        {
            // Name and FullName are assigned before the type is worked out, but an unknown name
            // still makes the whole constructor throw.
            Name = FileInfo.Name;
            FullName = FileInfo.FullName;
            ConfigurationFileType = GetConfigurationFileTypeFromFileInfo(FileInfo);
        }
    }
}
