/*
 * Binds radio buttons to a SqlServerSelectionModeType property, with each button naming its own
 * mode in the converter parameter. Convert reports whether the current mode equals that named
 * mode. ConvertBack returns the named mode when a button becomes checked.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.EditConnectionString.Converter
{
	public class SqlServerSelectionModeTypeToRadioButtonBoolConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			CastUtils.CheckIsOfType<SqlServerSelectionModeType>(value);
			CastUtils.CheckIsOfType<string>(parameter);
			SqlServerSelectionModeType sqlServerSelectionModeType = (SqlServerSelectionModeType)value;
			// The parameter is parsed on every call, so its text must be a member name that
			// EnumUtils.Parse accepts.
			SqlServerSelectionModeType parameterSqlServerSelectionModeType = EnumUtils.Parse<SqlServerSelectionModeType>((string)parameter);
			return sqlServerSelectionModeType == parameterSqlServerSelectionModeType;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			CastUtils.CheckIsOfType<bool>(value);
			CastUtils.CheckIsOfType<string>(parameter);
			// Returns the parameter's mode when the button becomes checked; an unchecked button
			// writes nothing back.
			if (false.Equals(value))
			{
				return Binding.DoNothing;
			}
			return EnumUtils.Parse<SqlServerSelectionModeType>((string)parameter);
		}
	}
}
