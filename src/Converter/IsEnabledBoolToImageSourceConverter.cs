/*
 * One-way converter that maps a bool to the relative path of an image resource: ok_24.png for
 * true, close_b_24.png for false.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Converter
{
	public class IsEnabledBoolToImageSourceConverter: IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			CastUtils.CheckIsOfType<bool>(value);

            if ((bool)value == true)
				return "\\Resources\\ok_24.png";
			else
				return "\\Resources\\close_b_24.png";
        }
		/// <summary>
		/// Converting an image path back to a bool is not supported and throws.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
			throw new NotImplementedException();
        }
	}
}
