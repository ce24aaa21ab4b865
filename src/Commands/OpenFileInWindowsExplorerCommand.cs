/*
 * Supplies the general localized texts for a missing file and for a failed open. The path check
 * and the Explorer call all come from the base class.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands
{
    public class OpenFileInWindowsExplorerCommand : OpenFileInWindowsExplorerCommandBase
    {
        #region Constructor

        public OpenFileInWindowsExplorerCommand()
        {
        }

        #endregion

        #region Overrides

        protected override string GetFileIsNotExistingTranslationString()
        {
            return Properties.General.FileToOpenInWindowsExplorerDoesNotExist;
        }

        protected override string GetCannotOpenFileErrorString()
        {
            return Properties.General.CannotOpenFileInWindowsExplorer;
        }
        #endregion
    }
}
