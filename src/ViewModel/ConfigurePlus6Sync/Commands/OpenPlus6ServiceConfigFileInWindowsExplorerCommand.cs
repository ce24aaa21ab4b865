/*
 * Fills in the two message hooks of OpenFileInWindowsExplorerCommandBase: one text for a Plus 6
 * sync service user config that is absent from its default installation directory, and one general
 * cannot-open error.
 */
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigurePlus6Sync.Commands
{
	public class OpenPlus6ServiceConfigFileInWindowsExplorerCommand : OpenFileInWindowsExplorerCommandBase
	{
		protected override string GetFileIsNotExistingTranslationString()
		{
			return ConfigurePlus6SyncView.UserConfigOfPlus6SyncServiceIsNotExistingInDefaultInstallationDirectory;
		}

		protected override string GetCannotOpenFileErrorString()
		{
			return General.CannotOpenFileInWindowsExplorer;
		}
	}
}
