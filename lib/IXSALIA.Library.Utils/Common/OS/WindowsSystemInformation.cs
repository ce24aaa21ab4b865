/*
 * Reads the Windows installation type from the local machine's registry once, in GetCurrent, and
 * keeps it so callers can tell a desktop Windows from a server.
 */
using Microsoft.Win32;

namespace IXSALIA.Library.Utils.Common.OS
{
    public class WindowsSystemInformation
    {
        private const string CurrentVersionKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";

        private WindowsSystemInformation(string installationType)
        {
            InstallationType = installationType;
        }

        /// <summary>
        /// "Client" on a desktop Windows, "Server" or "Server Core" on a Windows Server.
        /// </summary>
        public string InstallationType { get; }

        public bool IsDesktopOs => InstallationType == "Client";

        public static WindowsSystemInformation GetCurrent()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(CurrentVersionKey))
            {
                // A missing key, a missing value or a value that is not a string gives null, and
                // IsDesktopOs is then false.
                return new WindowsSystemInformation(key?.GetValue("InstallationType") as string);
            }
        }
    }
}
