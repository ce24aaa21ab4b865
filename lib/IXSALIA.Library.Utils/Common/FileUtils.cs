using System.IO;
using System.Text.RegularExpressions;

namespace IXSALIA.Library.Utils.Common
{
    public static class FileUtils
    {
        private static readonly Regex windowsPathRegex = new Regex(@"^([a-zA-Z]:\\|\\\\[^\\/:]+\\[^\\/:]+)", RegexOptions.Compiled);

        /// <summary>
        /// Syntax check of an absolute Windows file or directory path (drive or UNC); the path is
        /// not checked for existence. Null or blank text is not valid.
        /// </summary>
        public static bool IsWindowsFilePathValid(string path)
        {
            if (string.IsNullOrWhiteSpace(path) || !windowsPathRegex.IsMatch(path))
            {
                return false;
            }

            string rest = path.Substring(2);
            return rest.IndexOfAny(new[] { '<', '>', '"', '|', '?', '*', ':' }) < 0 && rest.IndexOfAny(Path.GetInvalidPathChars()) < 0;
        }
    }
}
