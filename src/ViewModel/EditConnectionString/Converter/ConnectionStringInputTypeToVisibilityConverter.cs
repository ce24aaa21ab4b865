/*
 * Decides which connection-string input fields are shown for the selected
 * ConnectionStringInputType, where the converter parameter names the field. The raw
 * ConnectionString box appears only for Direct input. Each keyword field appears when its key is
 * among those allowed for the current input type.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration.Database;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.EditConnectionString.Converter
{
	public class ConnectionStringInputTypeToVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			CastUtils.CheckIsOfType<ConnectionStringInputType>(value);
			CastUtils.CheckIsOfType<string>(parameter);
			ConnectionStringInputType connectionStringInputType = (ConnectionStringInputType)value;
			string parameterName = (string)parameter;
			bool isVisible = false;
			switch (parameterName)
			{
			case "ConnectionString":
				if (connectionStringInputType != ConnectionStringInputType.Direct)
				{
					break;
				}
				isVisible = true;
				break;
			case "Data Source":
			case "Initial Catalog":
			case "User ID":
			case "Password":
			case "Integrated Security":
				// The parameter text is turned back into a key type and looked up in the allowed
				// set. For example, a Password field is shown only if the current input type
				// allows the key that FromString returns for Password.
				isVisible = ConnectionStringKeyTypeUtils.GetAllowedKeyTypesForInputType(connectionStringInputType).Contains(ConnectionStringKeyUtils.FromString(parameterName));
				break;
			}
			// An unrecognised parameter leaves isVisible false, so that field is collapsed instead
			// of raising an error.
			if (!isVisible)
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
