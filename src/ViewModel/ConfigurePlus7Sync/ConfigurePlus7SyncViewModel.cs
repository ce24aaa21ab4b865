/*
 * Backs the Plus 7 sync window, which edits a single API key. The constructor that takes a
 * FullConfiguration creates the reset, save and close commands, each bound to this instance, and
 * then loads the key. The reset command calls ImportFullConfiguration again to throw away edits.
 */
using System;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigurePlus7Sync.Commands;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigurePlus7Sync
{
	public class ConfigurePlus7SyncViewModel : BaseViewModel
	{
		/// <summary>
		/// Kept for ImportFullConfiguration, which reads the key from it on construction and on
		/// every reset.
		/// </summary>
		private readonly FullConfiguration fullConfiguration;

		private ResetSettingsCommand resetSettingsCommand;

		private SaveConfigurationCommand saveConfigurationCommand;

		private CloseWindowCommand closeWindowCommand;

		private string apiKey;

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

		public string ApiKey
		{
			get
			{
				return apiKey;
			}
			set
			{
				// Uses ordinal comparison, so a key that differs only in letter case counts as a
				// change.
				if (!string.Equals(apiKey, value, StringComparison.Ordinal))
				{
					apiKey = value;
					OnPropertyChanged("ApiKey");
				}
			}
		}

		/// <summary>
		/// Creates an instance with no configuration and no commands.
		/// </summary>
		public ConfigurePlus7SyncViewModel()
		{
		}

		public ConfigurePlus7SyncViewModel(FullConfiguration fullConfiguration)
		{
			this.fullConfiguration = fullConfiguration;
			InitCommands();
			ImportFullConfiguration();
		}

		public void ImportFullConfiguration()
		{
			ApiKey = fullConfiguration.Plus7SyncConfiguration.ApiKey;
			// Forces a notification even when the setter skipped an unchanged key, so a reset
			// always refreshes bindings. When the key did change, listeners receive ApiKey twice.
			OnPropertyChanged("ApiKey");
		}

		private void InitCommands()
		{
			ResetSettingsCommand = new ResetSettingsCommand(this);
			SaveConfigurationCommand = new SaveConfigurationCommand(this);
			CloseWindowCommand = new CloseWindowCommand(this);
		}
	}
}
