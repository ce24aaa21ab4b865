/*
 * A WPF validation rule that limits passwords to between 1 and 30 characters. It chooses between
 * separate localized messages for too short and too long.
 */
using IXSALIA.Library.Utils.Common;
using System.Globalization;
using System.Windows.Controls;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ValidationRules
{
    /// <summary>
    /// Validates a password that it is not null and has a length between 1 and 30 chars.
    /// </summary>
    public class PasswordValidationRule : ValidationRule
    {
        public PasswordValidationRule()
        {
        }

        private static readonly ValidationResult success = new ValidationResult(true, "Password is longer than 0 char and shorter than 31 chars."); 
        private static readonly ValidationResult failedTooShort = new ValidationResult(false, Properties.ChangePredefinedAdministrativeUserPasswordWindow.InvalidPasswordTooShort); 
        private static readonly ValidationResult failedTooLong = new ValidationResult(false, Properties.ChangePredefinedAdministrativeUserPasswordWindow.InvalidPasswordTooLong); 

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Null is handled before the type check, so a missing value gets the too-short
            // message.
            if (value == null)
            {
                return failedTooShort;
            }

            CastUtils.CheckIsOfType<string>(value);

            string password =(string)value; 

            // Bounds are inclusive. For example, "" fails as too short, 30 characters pass, and 31
            // characters fail as too long.
            if(password.Length<1)
            {
                return failedTooShort;
            }

            else if(password.Length>30)
            {
                return failedTooLong;
            }

            return success;
        }
    }
}
