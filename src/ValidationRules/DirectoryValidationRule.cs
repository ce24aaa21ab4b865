/*
 * A WPF validation rule that accepts a string when a DirectoryInfo can be built from it. Building
 * one does not touch the disk, so the directory need not exist.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Controls;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ValidationRules
{
    /// <summary>
    ///   Takes a string and checks if it can be used as a directory path.
    /// </summary>
    public class DirectoryValidationRule : ValidationRule
    {
        private static readonly ValidationResult success = new ValidationResult(true, "value is directory");
        private static readonly ValidationResult failed = new ValidationResult(false, "value is no directory");

        public DirectoryValidationRule()
        {
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            CastUtils.CheckIsOfType<string>(value);

            var pathToCheck = (string) value;
            try
            {
                // The object is created only for the exception its constructor may throw on a path
                // string it cannot accept.
                var directory = new DirectoryInfo(pathToCheck);
            }
            catch (Exception)
            {
                return failed;
            }

            return success;
        }
    }
}
