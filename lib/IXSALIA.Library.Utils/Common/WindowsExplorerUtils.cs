/*
 * Shows a directory, or a file selected in its folder, by starting explorer.exe with the path in
 * quotes so that paths with spaces stay one argument.
 */
using System.Diagnostics;
using System.IO;

namespace IXSALIA.Library.Utils.Common
{
    public static class WindowsExplorerUtils
    {
        public static void OpenDirectory(DirectoryInfo directory)
        {
            Process.Start("explorer.exe", $"\"{directory.FullName}\"");
        }

        public static void OpenAndSelectFile(FileInfo file)
        {
            Process.Start("explorer.exe", $"/select,\"{file.FullName}\"");
        }
    }
}
