/*
 * Converts between an enum value and its string value for bindings: Convert requires an Enum and
 * returns GetStringValue, while ConvertBack requires a string and looks up the member of
 * targetType with that string value.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.DeployTmWeb.Converter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using IXSALIA.Library.Utils.Common;
    using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Utils;

    public class EnumToStringValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            CastUtils.CheckIsOfType<Enum>(value);

            return ((Enum)value).GetStringValue();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            CastUtils.CheckIsOfType<string>(value);

            return EnumExtensionMethods.GetEnumByStringValue(targetType, (string)value);
        }
    }
}
