using System;
using System.IO;

namespace IXSALIA.TMWeb.Shared.Installation
{
    public static class TimeMasterWebInstallationFinder
    {
        /// <summary>
        /// The folder the setup installs into, or null when it does not exist.
        /// </summary>
        public static DirectoryInfo FindInstallation()
        {
            var directory = new DirectoryInfo(Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "Timemaster", "Timemaster WEB"));

            return directory.Exists ? directory : null;
        }
    }
}
