/*
 * Closes the window whose data context is the given view model, then makes the last window left in
 * the application's window list the main window. If no window is open or no matching window is
 * found, it logs a warning and returns. A failing Close is logged, and the main window is still
 * reassigned afterwards.
 */
using System;
using System.Windows;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands
{
    public class CloseWindowCommand : BaseCommand
    {
        #region Fields

        private static readonly ILogger logger = LoggingFactory.CreateLogger<CloseWindowCommand>();

        /// <summary>
        /// Used only to find the window whose data context is this view model, so the command never
        /// holds a window reference itself.
        /// </summary>
        private readonly BaseViewModel viewModel;

        #endregion

        #region Constructor

        public CloseWindowCommand(BaseViewModel viewModel)
        {
            this.viewModel = viewModel;
        }

        #endregion

        #region Base class overrides

        public override void Execute(object parameter)
        {
            // With no open windows the lookup below would have nothing to search, so the command
            // stops early.
            if (Application.Current.Windows.Count == 0)
            {
                logger.Warn("cannot close last opened window, because no window is opened");
                return;
            }

            var windowToClose = WindowUtils.GetWindowViaDataContext(viewModel);
            if (windowToClose == null)
            {
                logger.Warn("cannot close window, because no window to close was found");
                return;
            }

            try
            {
                windowToClose.Close();
            }
            catch (Exception ex)
            {
                logger.Error("cannot close window", ex);
            }

            // The last entry of the window collection becomes the main window: with windows A and
            // B left, B is chosen. The check stops an index of -1 when none remain.
            if (Application.Current.Windows.Count > 0)
            {
                Application.Current.MainWindow = Application.Current
                    .Windows[Application.Current.Windows.Count - 1];
            }
        }

        #endregion
    }
}
