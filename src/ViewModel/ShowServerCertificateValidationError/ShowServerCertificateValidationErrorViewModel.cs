/*
 * View model for a window that reports a failed server certificate validation. The parameterless
 * constructor only creates the close command. The other constructor chains to it, then copies the
 * SslPolicyErrors flags and the X509 chain status entries from the result DTO into bindable
 * properties. Each setter ignores an equal value and otherwise raises PropertyChanged with its own
 * property name.
 */
using System.Collections.Generic;
using System.Net.Security;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Availability.ServerCertificateValidation;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ShowServerCertificateValidationError;

public class ShowServerCertificateValidationErrorViewModel : BaseViewModel
{
	#region Constructor
	public ShowServerCertificateValidationErrorViewModel()
	{
		InitCommands();
	}
	/// <summary>
	/// Runs the parameterless constructor first, so the close command exists before the imported
	/// values are assigned.
	/// </summary>
	public ShowServerCertificateValidationErrorViewModel(ServerCertificateValidationResultDto serverCertificateValidationResult)
		: this()
	{
		ImportServerCertificateValidationResultDto(serverCertificateValidationResult);
	}
	#endregion



	#region Commands
	private CloseWindowCommand closeWindowCommand = null!;
	public CloseWindowCommand CloseWindowCommand
	{
		get => closeWindowCommand;
		set
		{
			if(Equals(closeWindowCommand, value))
				return;
			closeWindowCommand = value;
			OnPropertyChanged("CloseWindowCommand");
		}
	}
	#endregion

	#region CurrentError
	private SslPolicyErrors sslPolicyErrors;
	public SslPolicyErrors SslPolicyErrors
	{
		get => sslPolicyErrors;
		set
		{
			if(sslPolicyErrors == value)
				return;
			sslPolicyErrors = value;
			OnPropertyChanged("SslPolicyErrors");
		}
	}
	#endregion

	#region ServerCertificateValidationStatusInformation
	private IEnumerable<X509ChainStatusForAvailabilityCheck>? statusInformation;
	public IEnumerable<X509ChainStatusForAvailabilityCheck>? StatusInformation
	{
		get => statusInformation;
		set
		{
			if(Equals(statusInformation, value))
				return;
			statusInformation = value;
			OnPropertyChanged("StatusInformation");
		}
	}
	#endregion



	#region Import
	private void ImportServerCertificateValidationResultDto(ServerCertificateValidationResultDto serverCertificateValidationResultDto)
	{
		// The DTO is checked for null before any property is read from it.
		CheckUtils.EnsureNotNull(serverCertificateValidationResultDto);

		// Assigns through the properties rather than the fields so that PropertyChanged is raised
		// and a bound view refreshes.
		SslPolicyErrors = serverCertificateValidationResultDto.SslPolicyErrors;
		StatusInformation = serverCertificateValidationResultDto.StatusInformation;
	}
	#endregion



	#region Init
	private void InitCommands()
	{
		CloseWindowCommand = new CloseWindowCommand(this);
	}
	#endregion
}
