using System.Globalization;
using System.Windows.Controls;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ValidationRules
{
    /// <summary>
    ///   Validates a string that it it not null and not empty but can contain only white-spaces (irg: "   ").
    /// </summary>
    public class NotEmptyStringValidationRule : ValidationRule
    {
        private static readonly ValidationResult success = new ValidationResult(true, "value is not empty");
        private static readonly ValidationResult failed = new ValidationResult(false, "value must not be null or empty");

        public NotEmptyStringValidationRule()
        {
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            CastUtils.CheckIsOfType<string>(value);

            // A string of only spaces, such as "   ", passes, because only null and "" fail.
            if (string.IsNullOrEmpty((string) value))
            {
                return failed;
            }

            return success;
        }
    }
}
