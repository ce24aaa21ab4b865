/*
 * Turns a ConfigurationFileType value into the matching info text from the
 * SeeConfigurationFilesView resources for WPF bindings, in one direction only.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;
using System;
using System.Globalization;
using System.Windows.Data;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.SeeConfigurationFiles.Converter {
	public class ConfigurationFileTypeToInfoTextConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			CastUtils.CheckIsOfType<ConfigurationFileType>(value);

			switch ((ConfigurationFileType)value) {
				case ConfigurationFileType.ConfigJson:
					return SeeConfigurationFilesView.ConfigJsonInfo;

				case ConfigurationFileType.UserConfig:
					return SeeConfigurationFilesView.UserConfigInfo;

				case ConfigurationFileType.ConnectionStringsConfig:
					return SeeConfigurationFilesView.ConnectionStringsConfigInfo;

				// Any enum value without its own case, including one added later, throws instead
				// of returning some text.
				default:
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Reverse conversion is not supported, so bindings that use this converter must be
		/// one-way.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotSupportedException();
		}
	}
}
