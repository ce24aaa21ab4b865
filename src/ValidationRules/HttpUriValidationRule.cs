/*
 * A WPF validation rule that passes a string when UriUtils.ParseHttpUri reports success.
 */
using System.Globalization;
using System.Windows.Controls;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ValidationRules
{
    /// <summary>
    ///   Validates a value for HTTP begin framed by the HTTP Scheme.
    /// </summary>
    public class HttpUriValidationRule : ValidationRule
    {
        private static readonly ValidationResult success = new ValidationResult(true, "value is http uri");
        private static readonly ValidationResult failed = new ValidationResult(false, "value is no http uri");

        public HttpUriValidationRule()
        {
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            CastUtils.CheckIsOfType<string>(value);

            // The parsed URI is discarded with out _, because only the success flag decides the
            // result.
            if (UriUtils.ParseHttpUri((string) value, out _))
            {
                return success;
            }

            return failed;
        }
    }
}
