/*
 * Opens the folder that holds the logger's current log file by passing that folder's path to
 * Process.Start. The folder is the directory part of the logging path. If that folder does not
 * exist, an error box is shown and nothing is started.
 */
using System.Windows;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands
{
    public class OpenLogFilesDirectoryCommand : BaseCommand
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<OpenLogFilesDirectoryCommand>();

        public OpenLogFilesDirectoryCommand()
        {
        }

        public override void Execute(object parameter)
        {
            var logFileInfo = new System.IO.FileInfo(logger.GetLoggingPath());
            var logDirectoryInfo = new System.IO.DirectoryInfo(logFileInfo.DirectoryName);
            if (!logDirectoryInfo.Exists)
            {
                MessageBoxUtils.ShowError(General.CannotOpenLogFilesDirectory);
                return;
            }

            System.Diagnostics.Process.Start(logDirectoryInfo.FullName);
        }
    }
}
