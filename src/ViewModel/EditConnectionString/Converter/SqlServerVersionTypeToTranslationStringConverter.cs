/*
 * Turns a SQL Server instance version into its localized label from the EditConnectionStringWindow
 * resources. The conversion is a plain switch with one resource string for each listed member,
 * including generic labels for unknown, older and newer versions. The culture argument is unused,
 * and the converter works one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;
using IXSALIA.Utils.SqlServer.Version;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.EditConnectionString.Converter
{
	public class SqlServerVersionTypeToTranslationStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			CastUtils.CheckIsOfType<SqlServerInstanceVersionType>(value);
			SqlServerInstanceVersionType sqlServerInstanceVersionType = (SqlServerInstanceVersionType)value;
			switch (sqlServerInstanceVersionType)
			{
			// Unknown, VersionOlder and VersionNewer get their own generic labels instead of a
			// release name.
			case SqlServerInstanceVersionType.Unknown:
				return EditConnectionStringWindow.SqlServerVersionType_Unknown;
			case SqlServerInstanceVersionType.VersionOlder:
				return EditConnectionStringWindow.SqlServerVersionType_Older;
			case SqlServerInstanceVersionType.VersionNewer:
				return EditConnectionStringWindow.SqlServerVersionType_Newer;
			case SqlServerInstanceVersionType.v6_0:
				return EditConnectionStringWindow.SqlServerVersionType_v6_0;
			case SqlServerInstanceVersionType.v6_5:
				return EditConnectionStringWindow.SqlServerVersionType_v6_5;
			case SqlServerInstanceVersionType.v7_0:
				return EditConnectionStringWindow.SqlServerVersionType_v7_0;
			case SqlServerInstanceVersionType.v2000:
				return EditConnectionStringWindow.SqlServerVersionType_v2000;
			case SqlServerInstanceVersionType.v2005:
				return EditConnectionStringWindow.SqlServerVersionType_v2005;
			case SqlServerInstanceVersionType.v2008:
				return EditConnectionStringWindow.SqlServerVersionType_v2008;
			case SqlServerInstanceVersionType.vAzure:
				return EditConnectionStringWindow.SqlServerVersionType_vAzure;
			case SqlServerInstanceVersionType.v2008R2:
				return EditConnectionStringWindow.SqlServerVersionType_v2008R2;
			case SqlServerInstanceVersionType.v2012:
				return EditConnectionStringWindow.SqlServerVersionType_v2012;
			case SqlServerInstanceVersionType.v2014:
				return EditConnectionStringWindow.SqlServerVersionType_v2014;
			case SqlServerInstanceVersionType.v2016:
				return EditConnectionStringWindow.SqlServerVersionType_v2016;
			case SqlServerInstanceVersionType.v2017:
				return EditConnectionStringWindow.SqlServerVersionType_v2017;
			case SqlServerInstanceVersionType.v2019:
				return EditConnectionStringWindow.SqlServerVersionType_v2019;
			// Any member without a case throws NotImplementedException naming that member. Adding
			// a version to the enum therefore needs a case and a resource string here before an
			// instance of that version can be displayed.
			default:
				throw new NotImplementedException("SqlServerInstanceVersionType " + EnumUtils.GetNameOfValue(sqlServerInstanceVersionType) + " is unknown");
			}
		}

		/// <summary>
		/// Throws on any call, so bindings that use this converter must not write values back.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
