using System;
using System.Diagnostics;

namespace IXSALIA.Library.Utils.Common
{
    public static class UriUtils
    {
        /// <summary>
        /// True for an absolute http or https address.
        /// </summary>
        public static bool ParseHttpUri(string text, out Uri uri)
        {
            if (Uri.TryCreate(text, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                return true;
            }

            uri = null;
            return false;
        }

        /// <summary>
        /// Opens the address in the default browser; when the shell cannot open it, Internet
        /// Explorer is started with it. Throws when both fail.
        /// </summary>
        public static void OpenWebUriWithFallback(Uri uri)
        {
            try
            {
                Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true });
            }
            catch (Exception)
            {
                Process.Start("iexplore.exe", uri.AbsoluteUri);
            }
        }
    }
}
