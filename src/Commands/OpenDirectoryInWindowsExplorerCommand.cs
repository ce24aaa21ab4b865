/*
 * Opens a directory in Windows Explorer, with the path passed as the command parameter string. A
 * parameter that is not a string throws. A directory that does not exist shows an information box
 * and stops. Any exception from the Explorer helper shows an error box and logs the path with the
 * exception.
 */
using System;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands
{
    public class OpenDirectoryInWindowsExplorerCommand : BaseCommand
    {
        #region Fields

        private static readonly ILogger logger = LoggingFactory.CreateLogger<OpenDirectoryInWindowsExplorerCommand>();

        #endregion

        #region Constructor

        public OpenDirectoryInWindowsExplorerCommand()
        {
        }

        #endregion

        #region Base class overrides

        public override void Execute(object parameter)
        {
            // A null parameter also fails this test, because null is not a string, so it throws
            // too.
            if (!(parameter is string))
            {
                throw new InvalidOperationException();
            }

            var pathToOpenInWindowsExplorer = (string)parameter;
            var directoryToOpenInWindowsExplorer = new System.IO.DirectoryInfo(pathToOpenInWindowsExplorer);

            // DirectoryInfo.Exists is false for a path naming a file, so such a path takes the
            // information-box branch.
            if (!directoryToOpenInWindowsExplorer.Exists)
            {
                MessageBoxUtils.ShowInformation(General.FileToOpenInWindowsExplorerDoesNotExist);
                return;
            }

            try
            {
                WindowsExplorerUtils.OpenDirectory(directoryToOpenInWindowsExplorer);
            }
            catch (Exception ex)
            {
                MessageBoxUtils.ShowError(General.CannotOpenFileInWindowsExplorer);
                logger.Error("cannot open path " + pathToOpenInWindowsExplorer + " in Windows Explorer", ex);
            }
        }

        #endregion
    }
}
