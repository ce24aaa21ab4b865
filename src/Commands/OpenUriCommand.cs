/*
 * Opens a web address given as a string or a Uri through a helper with a fallback. Null is
 * rejected by the check helper, and any other type throws ArgumentException. Failures while
 * opening are logged with the absolute URI and reported in an error box.
 */
using System;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands
{
    public class OpenUriCommand : BaseCommand
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<OpenUriCommand>();

        public OpenUriCommand()
        {
        }

        public override void Execute(object parameter)
        {
            CheckUtils.EnsureNotNull(parameter);

            Uri uri;
            if (parameter is string parameterUrlString)
            {
                // The Uri constructor throws for a relative or malformed string, before the try
                // block, so that error is not caught here.
                uri = new Uri(parameterUrlString);
            }
            else if (parameter is Uri parameterUrl)
            {
                uri = parameterUrl;
            }
            else
            {
                throw new ArgumentException($"the uri parameter is invalid (parameter = {parameter})");
            }

            try
            {
                UriUtils.OpenWebUriWithFallback(uri);
            }
            catch (Exception e)
            {
                logger.Error("could not open uri: " + uri.AbsoluteUri, e);
                MessageBoxUtils.ShowError(Properties.General.CouldNotOpenUri);
            }
        }
    }
}
