/*
 * A WPF validation rule for port entries. It receives a whole PortConfiguration, so the forbidden
 * ports travel with the port being checked.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.DeployTmWeb;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ValidationRules
{
    /// <summary>
    ///   Validates a http port for a <see cref="PortConfiguration" />.
    /// </summary>
    public class DeployPortValidationRule : ValidationRule
    {
        private static readonly ValidationResult success = new ValidationResult(true, "value is a valid port number");
        private static readonly ValidationResult failed = new ValidationResult(false, "value must be a number between 1 and 65535 and must not be 443");

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            CastUtils.CheckIsOfType<PortConfiguration>(value);

            var portConfiguration = (PortConfiguration) value;

            return ValidatePort(portConfiguration);
        }

        private ValidationResult ValidatePort(PortConfiguration portConfiguration)
        {
            // Both bounds are inclusive, and any value in ForbiddenPorts is rejected. For example,
            // with ForbiddenPorts {443}, port 443 fails, port 0 fails, and port 8080 passes.
            if (portConfiguration.Port.IsInRangeOf(1, 65535, portConfiguration.ForbiddenPorts.ToArray()))
            {
                return success;
            }

            return failed;
        }
    }
}
