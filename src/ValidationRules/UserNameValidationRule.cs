/*
 * A WPF validation rule that checks user names against one anchored regular expression. It returns
 * the single localized failure message for null or non-matching input.
 */
using IXSALIA.Library.Utils.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ValidationRules
{
    /// <summary>
    /// Validates the format of a http admin user name (length between 3 and 30 chars, contains only a-z, A-Z, 0-9, German umlauts, ß, -, _).
    /// </summary>
    public class UserNameValidationRule : ValidationRule
    {
        public UserNameValidationRule()
        {
        }

        private static readonly ValidationResult success = new ValidationResult(true, "Username passes regex."); 
        private static readonly ValidationResult failed = new ValidationResult(false, Properties.ChangePredefinedAdministrativeUserPasswordWindow.InvalidUserName); 
        /// <summary>
        /// The ^ and $ anchors force the whole string to match, so the {3,30} quantifier limits the
        /// total length. The hyphen is escaped to be a literal. For example, "ab" fails on length
        /// and "a.b" fails on the dot.
        /// </summary>
        private const string userNameRegex = @"^[a-zA-Z0-9äÄöÖüÜß\-_]{3,30}$";

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value == null)
            {
                return failed;
            }
            CastUtils.CheckIsOfType<string>(value);

            string userName =(string)value; 
            // A new Regex is built on each call from the constant pattern.
            Regex regex= new Regex(userNameRegex);

            if (!(regex.IsMatch(userName)))
            {
                return failed;
            }
            return success;
        }
    }
}
