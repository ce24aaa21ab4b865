/*
 * Turns a SQL Server compatibility value into localized text from the EditConnectionStringWindow
 * resources. It works one way only: ConvertBack always throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;
using IXSALIA.Utils.SqlServer.Compatibility;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.EditConnectionString.Converter
{
	public class SqlServerVersionCompatibilityTypeToTranslationStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			CastUtils.CheckIsOfType<SqlServerVersionCompatibilityType>(value);
			SqlServerVersionCompatibilityType sqlServerVersionCompatibilityType = (SqlServerVersionCompatibilityType)value;
			// Each handled value maps to one fixed resource string. The culture argument is not
			// used.
			switch (sqlServerVersionCompatibilityType)
			{
			case SqlServerVersionCompatibilityType.Unknown:
				return EditConnectionStringWindow.SqlServerVersionCompatibilityType_Unknown;
			case SqlServerVersionCompatibilityType.Compatible:
				return EditConnectionStringWindow.SqlServerVersionCompatibilityType_Compatible;
			case SqlServerVersionCompatibilityType.ProbablyCompatible:
				return EditConnectionStringWindow.SqlServerVersionCompatibilityType_TooOld;
			case SqlServerVersionCompatibilityType.ProbablyTooNew:
				return EditConnectionStringWindow.SqlServerVersionCompatibilityType_TooNew;
			default:
				// A value without a case, such as a member added to the enum later, throws with
				// its name in the message. Each new member therefore needs a case and a resource
				// string here.
				throw new NotImplementedException("SqlServerVersionCompatibilityType " + EnumUtils.GetNameOfValue(sqlServerVersionCompatibilityType) + " is unknown");
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
