/*
 * Finds open application windows, either by the data context they show or by their position in
 * Application.Current.Windows. GetPreviousMainWindow and GetCurrentWindow rely on the order of
 * that collection. GetCurrentWindow walks backwards from the last entry and skips windows whose
 * type lives in a namespace starting with "Microsoft.VisualStudio".
 */
using IXSALIA.Library.Utils.Logging;
using System.Windows;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils
{
    public static class WindowUtils
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof (WindowUtils));

        public static Window GetWindowViaDataContext(object dataContext)
        {
            // Data contexts are compared with object ==, which tests reference identity. The first
            // matching window wins, and null means no window shows that context.
            foreach (var window in Application.Current.Windows)
            {
                var windowTmp = window as Window; 
                if (windowTmp != null && windowTmp.DataContext == dataContext)
                {
                    return windowTmp;
                }
            }
            return null;
        }

        /// <summary>
        /// return the second to last opened window
        /// </summary>
        /// <returns></returns>
        public static Window GetPreviousMainWindow()
        {
            if(Application.Current.Windows.Count >=2)
            {
                // With windows [A, B, C], Count is 3 and index 1 gives B. No debugger windows are
                // skipped here.
                return Application.Current.Windows[Application.Current.Windows.Count - 2];
            }
            return null;
        }


        /// <summary>
        /// return last valid window beside vs debugger window
        /// </summary>
        /// <returns></returns>
        public static Window GetCurrentWindow()
        {
            // With no windows the index is -1, so GetWindow throws an ArgumentException.
            return GetWindow(Application.Current.Windows.Count - 1);
        }

        private static Window GetWindow(int windowIndex)
        {
            if (Application.Current.Windows.Count <= windowIndex || windowIndex < 0)
            {
                throw new System.ArgumentException(string.Format("invalid window index (value: {0}, window amount: {1})", windowIndex, Application.Current.Windows.Count));
            }

            // A null entry ends the search with a logged warning and a null result.
            if (Application.Current.Windows[windowIndex] == null)
            {
                logger.Warn("cannot close last valid (no vs debugger window) opened window, because no valid window is opened");
                return null;
            }

            // Recursing to the previous index means windows [Main, Dialog, VsTool] return Dialog.
            // If only skipped windows remain, the index reaches -1 and an ArgumentException is
            // thrown.
            if (Application.Current.Windows[windowIndex].GetType().Namespace.StartsWith("Microsoft.VisualStudio"))
            {
                // skip vs debugger windows
                return GetWindow(windowIndex - 1);
            }
            return Application.Current.Windows[windowIndex];
        }
    }
}
