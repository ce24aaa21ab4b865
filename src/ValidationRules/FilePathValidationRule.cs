/*
 * A WPF validation rule that passes string values when FileUtils.IsWindowsFilePathValid accepts
 * them. The value goes through CastUtils.CheckIsOfType before the cast.
 */
using System.Globalization;
using System.Windows.Controls;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ValidationRules
{
    public class FilePathValidationRule : ValidationRule
    {
        private static readonly ValidationResult success = new ValidationResult(true, "value is a valid windows file path");
        private static readonly ValidationResult failed = new ValidationResult(false, "value is not a valid windows file path");

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            CastUtils.CheckIsOfType<string>(value);

            if (FileUtils.IsWindowsFilePathValid((string) value))
            {
                return success;
            }

            return failed;
        }
    }
}
