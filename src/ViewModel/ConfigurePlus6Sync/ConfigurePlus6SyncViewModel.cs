/*
 * Backs the Plus 6 sync window. It holds the enabled flag and two config file paths, and exposes
 * five commands that bindings can call. The constructor that takes a FullConfiguration builds the
 * commands first and then copies values in through ImportFullConfiguration, which is public so it
 * can run again later. Each property setter raises PropertyChanged only when the value actually
 * changes. Toggling the enabled flag also asks SaveConfigurationCommand to re-evaluate CanExecute.
 */
using System;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigurePlus6Sync.Commands;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigurePlus6Sync
{
	public class ConfigurePlus6SyncViewModel : BaseViewModel
	{
		/// <summary>
		/// Source for ImportFullConfiguration. It is readonly, so one view model always reads the
		/// same configuration object. It stays null when the parameterless constructor is used.
		/// </summary>
		private readonly FullConfiguration fullConfiguration;

		private bool isPlus6SyncEnabled;

		private ResetSettingsCommand resetSettingsCommand;

		private SaveConfigurationCommand saveConfigurationCommand;

		private CloseWindowCommand closeWindowCommand;

		private OpenFileInWindowsExplorerCommand openInFileExplorerCommand;

		private OpenPlus6ServiceConfigFileInWindowsExplorerCommand openPlus6ServiceConfigFileInWindowsExplorerCommand;

		private string backendUserConfigPath;

		private string plus6SyncServiceUserConfigPath;

		public ResetSettingsCommand ResetSettingsCommand
		{
			get
			{
				return resetSettingsCommand;
			}
			set
			{
				if (!object.Equals(resetSettingsCommand, value))
				{
					resetSettingsCommand = value;
					OnPropertyChanged("ResetSettingsCommand");
				}
			}
		}

		public SaveConfigurationCommand SaveConfigurationCommand
		{
			get
			{
				return saveConfigurationCommand;
			}
			set
			{
				if (!object.Equals(saveConfigurationCommand, value))
				{
					saveConfigurationCommand = value;
					OnPropertyChanged("SaveConfigurationCommand");
				}
			}
		}

		public CloseWindowCommand CloseWindowCommand
		{
			get
			{
				return closeWindowCommand;
			}
			set
			{
				if (!object.Equals(closeWindowCommand, value))
				{
					closeWindowCommand = value;
					OnPropertyChanged("CloseWindowCommand");
				}
			}
		}

		public OpenFileInWindowsExplorerCommand OpenInFileExplorerCommand
		{
			get
			{
				return openInFileExplorerCommand;
			}
			set
			{
				if (!object.Equals(openInFileExplorerCommand, value))
				{
					openInFileExplorerCommand = value;
					OnPropertyChanged("OpenInFileExplorerCommand");
				}
			}
		}

		public OpenPlus6ServiceConfigFileInWindowsExplorerCommand OpenPlus6ServiceConfigFileInWindowsExplorerCommand
		{
			get
			{
				return openPlus6ServiceConfigFileInWindowsExplorerCommand;
			}
			set
			{
				if (!object.Equals(openPlus6ServiceConfigFileInWindowsExplorerCommand, value))
				{
					openPlus6ServiceConfigFileInWindowsExplorerCommand = value;
					OnPropertyChanged("OpenPlus6ServiceConfigFileInWindowsExplorerCommand");
				}
			}
		}

		public bool IsPlus6SyncEnabled
		{
			get
			{
				return isPlus6SyncEnabled;
			}
			set
			{
				if (isPlus6SyncEnabled != value)
				{
					isPlus6SyncEnabled = value;
					OnPropertyChanged("IsPlus6SyncEnabled");
					// Needs InitCommands to have run first. The constructor imports the flag only
					// after creating the commands, so when the configured value is true this call
					// finds a command to notify.
					SaveConfigurationCommand.OnCanExecuteChanged();
				}
			}
		}

		public string BackendUserConfigPath
		{
			get
			{
				return backendUserConfigPath;
			}
			set
			{
				// Uses ordinal comparison, so a path that differs only in letter case still counts
				// as a change and raises the notification.
				if (!string.Equals(backendUserConfigPath, value, StringComparison.Ordinal))
				{
					backendUserConfigPath = value;
					OnPropertyChanged("BackendUserConfigPath");
				}
			}
		}

		public string Plus6SyncServiceUserConfigPath
		{
			get
			{
				return plus6SyncServiceUserConfigPath;
			}
			set
			{
				if (!string.Equals(plus6SyncServiceUserConfigPath, value, StringComparison.Ordinal))
				{
					plus6SyncServiceUserConfigPath = value;
					OnPropertyChanged("Plus6SyncServiceUserConfigPath");
				}
			}
		}

		/// <summary>
		/// Leaves the configuration and all five commands null, and imports nothing.
		/// </summary>
		public ConfigurePlus6SyncViewModel()
		{
		}

		public ConfigurePlus6SyncViewModel(FullConfiguration fullConfiguration)
		{
			this.fullConfiguration = fullConfiguration;
			InitCommands();
			ImportFullConfiguration();
		}

		/// <summary>
		/// The setters skip unchanged values, so calling this again only notifies bindings about
		/// values that differ from what is already shown.
		/// </summary>
		public void ImportFullConfiguration()
		{
			IsPlus6SyncEnabled = fullConfiguration.Plus6SyncConfiguration.IsPlus6SyncEnabled;
			BackendUserConfigPath = fullConfiguration.TimemasterWebInstallation.UserConfig.FullName;
			// Unlike the other two values, this path is a fixed literal and does not come from the
			// configuration.
			Plus6SyncServiceUserConfigPath = "C:\\Program Files (x86)\\Timemaster\\Plus 6 Synchronisations Service\\User.config";
		}

		private void InitCommands()
		{
			ResetSettingsCommand = new ResetSettingsCommand(this);
			SaveConfigurationCommand = new SaveConfigurationCommand(this);
			CloseWindowCommand = new CloseWindowCommand(this);
			// The two file-explorer commands get no reference to the view model, unlike the three
			// commands above, which receive this.
			OpenInFileExplorerCommand = new OpenFileInWindowsExplorerCommand();
			OpenPlus6ServiceConfigFileInWindowsExplorerCommand = new OpenPlus6ServiceConfigFileInWindowsExplorerCommand();
		}
	}
}
