/*
 * Shows an element only while a certificate is selected: null gives Collapsed and any other value
 * gives Visible; converting back throws, so it fits one-way bindings only.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.DeployTmWeb.Converter
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    public class SelectedCertificateToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is null)
            {
                return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
