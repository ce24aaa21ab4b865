using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.SelectPaths.Converter
{
    /// <summary>
    /// some ugly WPF bullshit to work around the fact that in WPF grids can easily be shown or hidden by a boolean flag
    /// but not by an enum
    /// </summary>
    public class PathModeTypeToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// uses Collapsed rather than Hidden, so the panel for the other mode takes no layout
        /// space. The parameter must name a PathModeType member, or Enum.Parse throws.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is PathModeType))
                throw new ArgumentException();
            PathModeType val = (PathModeType) value;
            PathModeType param = (PathModeType) Enum.Parse(typeof(PathModeType), parameter.ToString());
            return (val == param) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// only one-way bindings may use this converter, because a write-back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
