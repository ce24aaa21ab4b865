/*
 * Maps the user-exists flag to the translated text for an existing or a missing user, for one-way
 * binding.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigureDatabaseConnection.Converter
{
    public class BoolToIsUserExistingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unlike the access-test converters, null gets no special branch; the value goes
            // straight to the type check.
            value.CheckIsOfType<bool>();

            var isUserExisting = (bool)value;

            if (isUserExisting)
            {
                return ConfigureDatabaseConnectionView.UserIsExisting;
            }

            return ConfigureDatabaseConnectionView.UserIsNotExisting;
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
