using System;
using System.Globalization;
using System.Windows.Data;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.SelectPaths.Converter
{
    /// <summary>
    /// some ugly WPF bullshit to work around the fact that in WPF radio buttons cannot be bound to enums
    /// </summary>
    public class PathModeTypeRadioButtonConverter : IValueConverter
    {
        /// <summary>
        /// returns true when the bound mode equals the member named by the parameter string. For
        /// example, "ManualInstalltion" checks its button only in manual mode. A non-PathModeType
        /// value or an unknown name throws.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is PathModeType))
                throw new ArgumentException();
            PathModeType val = (PathModeType) value;
            PathModeType param = (PathModeType) Enum.Parse(typeof(PathModeType), parameter.ToString());
            return val == param;
        }

        /// <summary>
        /// the member named by the parameter is returned when the button becomes checked; an
        /// unchecked button writes nothing back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (false.Equals(value))
                return Binding.DoNothing;
            return Enum.Parse(typeof(PathModeType), parameter.ToString());
        }
    }
}
