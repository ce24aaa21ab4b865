/*
 * Holds the configuration files shown in a window and the selected one, built from the
 * installation section of a FullConfiguration. The parameterized constructor stores the
 * configuration, wraps each file info in a ConfigurationFileViewModel, preselects the first and
 * then creates the close command. Each setter skips change notification when the new value equals
 * the old one.
 */
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.SeeConfigurationFiles {
	public class SeeConfigurationFilesViewModel : BaseViewModel {
		private readonly FullConfiguration fullConfiguration;

		private IEnumerable<ConfigurationFileViewModel> configurationFiles;
		public IEnumerable<ConfigurationFileViewModel> ConfigurationFiles {
			get => configurationFiles;
			set {
				if (Equals(configurationFiles, value)) { return; }

				configurationFiles = value;
				OnPropertyChanged(nameof(ConfigurationFiles));
			}
		}

		private ConfigurationFileViewModel selectedConfigurationFile;
		public ConfigurationFileViewModel SelectedConfigurationFile {
			get => selectedConfigurationFile;
			set {
				if (Equals(selectedConfigurationFile, value)) { return; }

				selectedConfigurationFile = value;
				OnPropertyChanged(nameof(SelectedConfigurationFile));
			}
		}

		private CloseWindowCommand closeWindowCommand;
		public CloseWindowCommand CloseWindowCommand {
			get => closeWindowCommand;
			set {
				if (Equals(closeWindowCommand, value)) { return; }

				closeWindowCommand = value;
				OnPropertyChanged(nameof(CloseWindowCommand));
			}
		}

		/// <summary>
		/// Leaves every field null, so ConfigurationFiles, the selection and the command stay
		/// unset.
		/// </summary>
		public SeeConfigurationFilesViewModel() { }

		public SeeConfigurationFilesViewModel(FullConfiguration fullConfiguration) {
			this.fullConfiguration = fullConfiguration;

			ImportFullConfiguration();
			InitCommands();
		}

		private void ImportFullConfiguration() {
			ConfigurationFiles =
				fullConfiguration.TimemasterWebInstallation.ConfigurationFiles
					.Select(configurationFileInfo => new ConfigurationFileViewModel(configurationFileInfo))
					.ToList();

			// Null when the installation lists no files.
			SelectedConfigurationFile = ConfigurationFiles.FirstOrDefault();
		}

		private void InitCommands() {
			CloseWindowCommand = new CloseWindowCommand(this);
		}
	}
}
