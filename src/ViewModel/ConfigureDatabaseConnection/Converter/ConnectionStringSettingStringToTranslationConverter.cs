/*
 * Translates connection string setting names into display labels from the view resources, for
 * one-way binding. Names it does not know are shown unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigureDatabaseConnection.Converter
{
    public class ConnectionStringSettingStringToTranslationConverter : IValueConverter
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<ConnectionStringSettingStringToTranslationConverter>();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any non-string value throws ArgumentException, and so does null, because null fails
            // the is check.
            if (!(value is string))
            {
                throw new ArgumentException($"value is not {nameof(String)}");
            }

            var valueString = (string)value;
            // Matching is exact and case-sensitive: "Data Source" is translated, but "data source"
            // or "Server" falls through to the default.
            switch (valueString)
            {
                case @"Data Source":
                    return ConfigureDatabaseConnectionView.ConnectionStringSettingDataSource;
                case @"Initial Catalog":
                    return ConfigureDatabaseConnectionView.ConnectionStringSettingInitialCatalog;
                case @"User ID":
                    return ConfigureDatabaseConnectionView.ConnectionStringSettingUserId;
                case @"Password":
                    return ConfigureDatabaseConnectionView.ConnectionStringSettingPassword;
                default:
                    // An untranslated name is logged at debug level and returned as is, so a
                    // setting such as "Integrated Security" is still displayed under its raw name.
                    logger.Debug($"the setting {valueString} of the read connection string cannot be translated");
                    return valueString;
            }
        }

        /// <summary>
        /// Writing back is not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
