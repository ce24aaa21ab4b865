/*
 * Turns an SslPolicyErrors flag combination into a comma-separated list of localized names, one
 * per flag that is set. Convert walks every enum value, skips None, keeps the values contained in
 * the input, and maps each one through GetTranslationForSslPolicyErrorsEntry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Security;
using System.Windows.Data;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ShowServerCertificateValidationError.Converter;

public class SslPolicyErrorsToStringConverter: IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		CastUtils.CheckIsOfType<SslPolicyErrors>(value);

		var actualErrors = (SslPolicyErrors)value;

		IList<string> translations = new List<string>();

		var allErrors = EnumUtils.GetValues<SslPolicyErrors>();
		foreach(var sslPolicyErrorsEntry in allErrors)
		{
			// None is 0, and HasFlag(0) is true for every value, so without this skip the None
			// text would appear in every list.
			if (sslPolicyErrorsEntry == SslPolicyErrors.None)
				continue;

			// For input 6 (NameMismatch | ChainErrors), only those two entries pass this check,
			// and their texts are joined by ", ".
			if(!actualErrors.HasFlag(sslPolicyErrorsEntry))
				continue;

			var translation = GetTranslationForSslPolicyErrorsEntry(sslPolicyErrorsEntry);
			translations.Add(translation);
		}

		// When the input is None, no entry passes, and the result is an empty string.
		return string.Join(", ", translations);
	}
	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotImplementedException();
	}



	private string GetTranslationForSslPolicyErrorsEntry(SslPolicyErrors sslPolicyErrorsEntry)
	{
		switch (sslPolicyErrorsEntry)
		{
			case SslPolicyErrors.None:
				return ShowServerCertificateValidationErrorWindow.SslPolicyErrors_None;
				
			case SslPolicyErrors.RemoteCertificateNotAvailable:
				return ShowServerCertificateValidationErrorWindow.SslPolicyErrors_RemoteCertificateNotAvailable;
				
			case SslPolicyErrors.RemoteCertificateNameMismatch:
				return ShowServerCertificateValidationErrorWindow.SslPolicyErrors_RemoteCertificateNameMismatch;
				
			case SslPolicyErrors.RemoteCertificateChainErrors:
				return ShowServerCertificateValidationErrorWindow.SslPolicyErrors_RemoteCertificateChainErrors;

			default:
				// Reached only for enum values that the switch does not list.
				throw new NotImplementedException($"not implemented for {sslPolicyErrorsEntry}");
		}
	}
}
