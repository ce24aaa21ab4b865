/*
 * Turns an AccessDatabaseTestResultType into translated text from the
 * ConfigureDatabaseConnectionView resources, for one-way binding. Each of the five listed results
 * maps to its own resource string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;
using IXSALIA.Utils.SqlServer;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigureDatabaseConnection.Converter
{
    public class AccessDatabaseTestResultTypeToTranslationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, the view model's state before any test result is set, shows as an empty string
            // rather than raising an error.
            if (value == null)
            {
                return string.Empty;
            }

            // Checks that the boxed value is of the enum type before the cast below.
            value.CheckIsOfType<AccessDatabaseTestResultType>();

            switch ((AccessDatabaseTestResultType)value)
            {
                case AccessDatabaseTestResultType.Successful:
                    return ConfigureDatabaseConnectionView.AccessDatabaseTestResultTypeSuccessful;

                case AccessDatabaseTestResultType.AuthenticationOfUserFailed:
                    return ConfigureDatabaseConnectionView.AccessDatabaseTestResultTypeAuthenticationOfUserFailed;

                case AccessDatabaseTestResultType.Timeout:
                    return ConfigureDatabaseConnectionView.AccessDatabaseTestResultTypeTimeout;

                case AccessDatabaseTestResultType.UserCannotAccessDatabase:
                    return ConfigureDatabaseConnectionView.AccessDatabaseTestResultTypeUserCannotAccessDatabase;

                case AccessDatabaseTestResultType.UnknownError:
                    return ConfigureDatabaseConnectionView.AccessDatabaseTestResultTypeUnknownError;

                // A value outside the five listed results throws NotSupportedException.
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// One-way only: writing back from the view throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
