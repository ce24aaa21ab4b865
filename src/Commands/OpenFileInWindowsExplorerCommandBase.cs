/*
 * Base for commands that open Windows Explorer with a given file selected. Execute requires a
 * string parameter; anything else, including null, throws InvalidOperationException. It then
 * checks that the file exists and calls the Explorer helper. Subclasses only supply the two
 * message texts.
 */
using System;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands
{
    public abstract class OpenFileInWindowsExplorerCommandBase : BaseCommand
    {
        #region Constructor

        protected OpenFileInWindowsExplorerCommandBase()
        {
        }

        #endregion

        #region Fields

        private static readonly ILogger logger = LoggingFactory.CreateLogger<OpenFileInWindowsExplorerCommandBase>();

        #endregion

        #region Abstract Base class overrides

        /// <summary>
        /// Text for the information box shown when the file does not exist; no Explorer call is
        /// made in that case.
        /// </summary>
        protected abstract string GetFileIsNotExistingTranslationString();
        /// <summary>
        /// Text for the error box shown when the Explorer helper throws; the path and the exception
        /// are also logged.
        /// </summary>
        protected abstract string GetCannotOpenFileErrorString();

        #endregion

        #region Base class overrides

        public override void Execute(object parameter)
        {
            if (!(parameter is string))
            {
                throw new InvalidOperationException();
            }

            var pathToOpenInWindowsExplorer = (string)parameter;
            var fileToOpenInWindowsExplorer = new System.IO.FileInfo(pathToOpenInWindowsExplorer);

            // FileInfo.Exists is false for a directory path, so passing a folder gives the
            // missing-file message.
            if (!fileToOpenInWindowsExplorer.Exists)
            {
                MessageBoxUtils.ShowInformation(GetFileIsNotExistingTranslationString());
                return;
            }

            try
            {
                WindowsExplorerUtils.OpenAndSelectFile(fileToOpenInWindowsExplorer);
            }
            catch (Exception ex)
            {
                MessageBoxUtils.ShowError(GetCannotOpenFileErrorString());
                logger.Error("cannot open path " + pathToOpenInWindowsExplorer + " in Windows Explorer", ex);
            }
        }

        #endregion
    }
}
