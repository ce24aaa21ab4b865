/*
 * Describes one site binding as a protocol plus binding information text and derives the port from
 * that text; ToString joins them as protocol:information.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.DeployTmWeb
{
    using IXSALIA.Library.Utils.Logging;

    public class SiteBindingViewModel
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<SiteBindingViewModel>();

        public SiteBindingViewModel()
        {
        }

        public string Protocol
        {
            get;
            set;
        }

        public string BindingInformation
        {
            get;
            set;
        }

        /// <summary>
        /// The port is the text between the first and the last colon, e.g. "*:8080:" gives start 2,
        /// last 6, length 4 and so 8080. Text without two colons around a number, such as "x:80" or
        /// "*:abc:", is logged and yields 80.
        /// </summary>
        public int Port
        {
            get
            {
                string valueToParse = this.BindingInformation;
                int startIndex = valueToParse.IndexOf(':') + 1;
                int lastIndexOf = valueToParse.LastIndexOf(':');
                int length = lastIndexOf - startIndex;
                if (startIndex < lastIndexOf &&
                    startIndex != -1 &&
                    lastIndexOf != 1 &&
                    int.TryParse(this.BindingInformation.Substring(startIndex, length), out int port))
                {
                    return port;
                }

                logger.Error($"binding information is malformed, cannot get port from binding information, use port 80 as fallback (value = {valueToParse})");
                return 80;
            }
        }

        public override string ToString()
        {
            return this.Protocol + ":" + this.BindingInformation;
        }
    }
}
