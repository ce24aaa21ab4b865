/*
 * One-way converter that maps a single SslPolicyErrors value to its localized help text from the
 * ShowServerCertificateValidationErrorWindow resources.
 */
using System;
using System.Globalization;
using System.Net.Security;
using System.Windows.Data;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ShowServerCertificateValidationError.Converter;

public class SslPolicyErrorsToHelpStringConverter: IValueConverter
{
	public object Convert(object value, Type targetType, object? parameter, CultureInfo culture)
	{
		CastUtils.CheckIsOfType<SslPolicyErrors>(value);

		// Only single values match. SslPolicyErrors is a flags enum, so a combination such as
		// RemoteCertificateNameMismatch | RemoteCertificateChainErrors (2 | 4 = 6) reaches default
		// and throws.
		switch ((SslPolicyErrors)value)
		{
			case SslPolicyErrors.None:
				return ShowServerCertificateValidationErrorWindow.SslPolicyErrors_None_Help;

			case SslPolicyErrors.RemoteCertificateNotAvailable:
				return ShowServerCertificateValidationErrorWindow.SslPolicyErrors_RemoteCertificateNotAvailable_Help;

			case SslPolicyErrors.RemoteCertificateNameMismatch:
				return ShowServerCertificateValidationErrorWindow.SslPolicyErrors_RemoteCertificateNameMismatch_Help;

			case SslPolicyErrors.RemoteCertificateChainErrors:
				return ShowServerCertificateValidationErrorWindow.SslPolicyErrors_RemoteCertificateChainErrors_Help;
				
			default:
				throw new NotImplementedException();
		}
	}
	public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture)
	{
		// Converting help text back is not supported and throws.
		throw new NotImplementedException();
	}
}
