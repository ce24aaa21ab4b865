/*
 * A WPF validation rule that accepts a string when DbConnectionStringBuilder can parse it as a
 * connection string. Only the key=value syntax is checked; no connection is opened.
 */
using System;
using System.Data.Common;
using System.Globalization;
using System.Windows.Controls;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ValidationRules
{
    /// <summary>
    ///   Validates a connection string by trying to parse the connection string using the <see cref="DbConnectionStringBuilder" /> class.
    /// </summary>
    public class ConnectionStringValidationRule : ValidationRule
    {
        /// <summary>
        /// Both results are shared static instances, returned on every call.
        /// </summary>
        private static readonly ValidationResult success = new ValidationResult(true, "connection string is valid");
        private static readonly ValidationResult failed = new ValidationResult(false, "connection string is invalid");

        public ConnectionStringValidationRule()
        {
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            CastUtils.CheckIsOfType<string>(value);

            var connectionString = (string) value;

            try
            {
                var connectionStringBuilder = new DbConnectionStringBuilder();
                // The setter parses the string and throws on malformed syntax. Any exception there
                // turns into the failed result.
                connectionStringBuilder.ConnectionString = connectionString;
            }
            catch (Exception)
            {
                return failed;
            }

            return success;
        }
    }
}
