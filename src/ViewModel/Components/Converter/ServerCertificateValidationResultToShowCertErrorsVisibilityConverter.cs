/*
 * Shows the certificate-errors element only when a certificate validation result exists and
 * reports that validation failed. In every other case it collapses the element.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Availability.ServerCertificateValidation;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components.Converter
{
	public class ServerCertificateValidationResultToShowCertErrorsVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			CastUtils.CheckIsOfType<ServerCertificateValidationResultDto>(value);

			var serverCertValidationResult = (ServerCertificateValidationResultDto)value;

			// A null result yields Collapsed here, provided that CastUtils.CheckIsOfType lets null
			// through.
			if (serverCertValidationResult != null
				&& !serverCertValidationResult.WasSuccessful)
			{
				return Visibility.Visible;
			}

			return Visibility.Collapsed;
		}

		/// <summary>
		/// The converter is one-way; converting back throws.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
