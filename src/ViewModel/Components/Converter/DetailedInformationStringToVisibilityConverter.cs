/*
 * Shows an element only when the bound details string has content. An empty string collapses the
 * element, and any value that is not a string, null included, throws ArgumentException.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components.Converter
{
	public class DetailedInformationStringToVisibilityConverter:
		IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (!(value is string))
			{
				throw new ArgumentException("value is not " + typeof(string).Name);
			}

			if (string.IsNullOrEmpty((string) value))
			{
				return Visibility.Collapsed;
			}

			return Visibility.Visible;
		}

		/// <summary>
		/// The converter works one way only.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
