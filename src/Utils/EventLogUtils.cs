using System.Diagnostics;
using System.IO;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils
{
    /// <summary>
    ///   Provides methods for handling with the windows event view.
    /// </summary>
    public static class EventLogUtils
    {
        /// <summary>
        ///   Opens the windows event viewer showing the application log.
        /// </summary>
        public static void OpenEventLogWithFilterForMsSqlServer()
        {
            // This builds the full path to eventvwr.exe in the Windows system folder.
            var eventLogPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System) + @"\eventvwr.exe";
            var eventLogFile = new FileInfo(eventLogPath);

            if (!eventLogFile.Exists)
            {
                throw new IOException(string.Format("the event log executable does not exist ({0})", eventLogFile));
            }

            // The /c:Application argument opens the viewer on the Application log.
            Process.Start(eventLogPath, "/c:Application");
        }
    }
}
