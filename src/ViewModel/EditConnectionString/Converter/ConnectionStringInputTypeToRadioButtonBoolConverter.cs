/*
 * Lets a pair of radio buttons share one ConnectionStringInputType property, with each button
 * passing its own name, Default or Direct, as the converter parameter. Convert checks the button
 * whose name matches the current value. ConvertBack sets the property when a button becomes
 * checked.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.EditConnectionString.Converter
{
	public class ConnectionStringInputTypeToRadioButtonBoolConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			CastUtils.CheckIsOfType<ConnectionStringInputType>(value);
			CastUtils.CheckIsOfType<string>(parameter);
			ConnectionStringInputType connectionStringInputType = (ConnectionStringInputType)value;
			// The parameter must be exactly Default or Direct, including case. Any other string
			// throws NotImplementedException, both here and in ConvertBack.
			switch ((string)parameter)
			{
			case "Default":
				return connectionStringInputType == ConnectionStringInputType.Default;
			case "Direct":
				return connectionStringInputType == ConnectionStringInputType.Direct;
			default:
				throw new NotImplementedException();
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The button that becomes checked returns the type named by the parameter; the one
			// that becomes unchecked writes nothing back.
			CastUtils.CheckIsOfType<bool>(value);
			CastUtils.CheckIsOfType<string>(parameter);
			if (false.Equals(value))
			{
				return Binding.DoNothing;
			}
			switch ((string)parameter)
			{
			case "Default":
				return ConnectionStringInputType.Default;
			case "Direct":
				return ConnectionStringInputType.Direct;
			default:
				throw new NotImplementedException();
			}
		}
	}
}
