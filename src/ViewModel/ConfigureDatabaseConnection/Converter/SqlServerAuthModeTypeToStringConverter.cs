/*
 * Turns the server's authentication mode into a translated label, for one-way binding.
 * Windows-only authentication and mixed mode each have their own resource text.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;
using IXSALIA.Utils.SqlServer;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigureDatabaseConnection.Converter
{
    public class SqlServerAuthModeTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Checks that the value is of the enum type; there is no null branch, unlike in the
            // access-test converters.
            value.CheckIsOfType<SqlServerAuthModeType>();

            switch ((SqlServerAuthModeType)value)
            {
                case SqlServerAuthModeType.WindowsAuthentication:
                    return ConfigureDatabaseConnectionView.SqlServerAuthModeTypeWindowsAuthentification;
                case SqlServerAuthModeType.SqlServerAndWindowsAuthenticationMode:
                    return ConfigureDatabaseConnectionView.SqlServerAuthModeTypeMixedMode;
                // Any other mode value gives an empty string, so the label is blank rather than
                // raising an error.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Writing back throws NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
