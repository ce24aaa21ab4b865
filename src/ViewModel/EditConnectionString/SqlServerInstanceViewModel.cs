/*
 * Holds one SQL Server instance for display: its name, version and compatibility, where the last
 * two are the types the two translation converters turn into text. Each setter raises
 * PropertyChanged only when the value changes, and the name is compared ordinally so case
 * differences count as changes.
 */
using System;
using IXSALIA.Utils.SqlServer.Compatibility;
using IXSALIA.Utils.SqlServer.Version;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.EditConnectionString
{
	public class SqlServerInstanceViewModel : BaseViewModel
	{
		private string name;

		private SqlServerInstanceVersionType version;

		private SqlServerVersionCompatibilityType compatibility;

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				if (!string.Equals(name, value, StringComparison.Ordinal))
				{
					name = value;
					OnPropertyChanged("Name");
				}
			}
		}

		public SqlServerInstanceVersionType Version
		{
			get
			{
				return version;
			}
			set
			{
				if (version != value)
				{
					version = value;
					OnPropertyChanged("Version");
				}
			}
		}

		public SqlServerVersionCompatibilityType Compatibility
		{
			get
			{
				return compatibility;
			}
			set
			{
				if (compatibility != value)
				{
					compatibility = value;
					OnPropertyChanged("Compatibility");
				}
			}
		}
	}
}
