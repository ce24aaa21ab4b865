/*
 * Reports whether the bound bool equals the bool written in the ConverterParameter string, so a
 * control is checked only when the value matches.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Converter;

public class IsBoolSetConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		CastUtils.CheckIsOfType<bool>(value);
		CastUtils.CheckIsOfType<string>(parameter);

		bool boolValue = (bool)value;
		// bool.Parse accepts "True" or "False" in any letter case and throws FormatException on
		// any other text.
		var boolParam = bool.Parse((string)parameter);

		return boolValue == boolParam;
	}

	/// <summary>
	/// Applies the same comparison. With parameter "True", a checked control writes back true. With
	/// parameter "False", a checked control writes back false, and an unchecked control writes back
	/// true.
	/// </summary>
	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		CastUtils.CheckIsOfType<bool>(value);
		CastUtils.CheckIsOfType<string>(parameter);

		bool boolValue = (bool)value;
		var boolParam = bool.Parse((string)parameter);

		return boolValue == boolParam;
	}
}
