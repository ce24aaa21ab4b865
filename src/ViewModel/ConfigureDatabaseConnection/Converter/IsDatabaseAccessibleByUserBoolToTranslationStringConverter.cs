/*
 * Shows the nullable database access result as text: null gives the AccessDatabaseTestIsExecuted
 * resource, and true and false give the general translations.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigureDatabaseConnection.Converter
{
    public class IsDatabaseAccessibleByUserBoolToTranslationStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // IsDatabaseAccessibleByUser is null while AccessDatabaseTestResult is unset, so this
            // branch covers the time before a result is set.
            if (value == null)
            {
                return ConfigureDatabaseConnectionView.AccessDatabaseTestIsExecuted;
            }

            value.CheckIsOfType<bool>();

            if ((bool)value)
            {
                return General.True;
            }

            return General.False;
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
