/*
 * One-way WPF converter that shows a bool as the localized General.True or General.False text.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Converter
{
	public class BoolToTranslationConverter: IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The value is checked before the unboxing cast below.
			CastUtils.CheckIsOfType<bool>(value);

            if ((bool)value == true)
				return General.True;
            else
                return General.False;
        }
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
			// Converting the text back to a bool is not supported, so a TwoWay binding that
			// reaches this throws.
			throw new NotImplementedException();
        }
	}
}
