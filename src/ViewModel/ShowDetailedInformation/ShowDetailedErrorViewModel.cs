/*
 * View model for a window that shows a detailed error text, which may be a complete HTML page. The
 * constructor prepends a UTF-8 meta tag when the text contains a DOCTYPE declaration.
 * IsDetailedErrorHtmlPage is computed from the stored text and lets the view tell HTML apart from
 * plain text. CloseWindowCommand is created at construction with this view model.
 */
using System;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ShowDetailedInformation;

public class ShowDetailedErrorViewModel : BaseViewModel
{
	private const string encodingPrefix = "<meta http-equiv='Content-Type' content='text/html;charset=UTF-8'>";
	private const string htmlContent = "<!DOCTYPE html>";

	private string detailedError = null!;

	private CloseWindowCommand closeWindowCommand = null!;



	#region Constructor
	public ShowDetailedErrorViewModel(string detailedError)
	{
		// Only the constructor adds the meta tag; text assigned later through DetailedError is
		// stored unchanged.
		DetailedError = AddUseEncodingBeforeHtml(detailedError);

		InitCommands();
	}
	#endregion



	#region Commands
	public CloseWindowCommand CloseWindowCommand
	{
		get => closeWindowCommand;
		set
		{
			if (Equals(closeWindowCommand, value))
				return;
			closeWindowCommand = value;
			OnPropertyChanged("CloseWindowCommand");
		}
	}
	#endregion

	public bool IsDetailedErrorHtmlPage => GetIsDetailedErrorHtmlPage(DetailedError);
	public string DetailedError
	{
		get => detailedError;
		set
		{
			if (string.Equals(detailedError, value, StringComparison.Ordinal))
				return;
			detailedError = value;

			// IsDetailedErrorHtmlPage has no backing field, so it is raised here whenever the text
			// changes.
			OnPropertyChanged("IsDetailedErrorHtmlPage");
			OnPropertyChanged("DetailedError");
		}
	}



	#region Utils
	private static bool GetIsDetailedErrorHtmlPage(string? detailedError)
	{
		// Uses a case-sensitive substring search, so a lowercase "<!doctype html>" is not
		// recognised as HTML. Null yields false.
		return detailedError?.Contains(htmlContent) == true;
	}
	private static string AddUseEncodingBeforeHtml(string detailedError)
	{
		if(GetIsDetailedErrorHtmlPage(detailedError))
			return encodingPrefix + detailedError;

		return detailedError;
	}
	#endregion

	#region Init
	private void InitCommands()
	{
		CloseWindowCommand = new CloseWindowCommand(this);
	}
	#endregion
}
