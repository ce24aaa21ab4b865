/*
 * Holds a chosen web application installation. PathMode selects between one setup path and
 * separate frontend and backend paths. IsValid checks that the paths needed by the current mode
 * are non-empty. ToString formats the same fields as readable text.
 */
using System.IO;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.SelectPaths;

// ReSharper disable once CheckNamespace (File scoped namespaces)
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Dto;

public class SelectedTimeMasterWebInstallationDto
{
	public DirectoryInfo? SetupInstallationPath
	{
		get;
		set;
	}

	public DirectoryInfo? BackendInstallationPath
	{
		get;
		set;
	}

	public DirectoryInfo? FrontendInstallationPath
	{
		get;
		set;
	}

	public PathModeType? PathMode
	{
		get;
		set;
	}



	public bool IsSetupInstalled => !string.IsNullOrEmpty(SetupInstallationPath?.FullName);

	public bool IsValid
	{
		get
		{
			switch (PathMode)
			{
				case PathModeType.SetupInstalltion:
					return IsSetupInstalled;

				case PathModeType.ManualInstalltion:
                    return
                        !string.IsNullOrEmpty(FrontendInstallationPath?.FullName) &&
                        !string.IsNullOrEmpty(BackendInstallationPath?.FullName);

				// A null PathMode, or any enum value not listed above, is never valid.
				default:
					return false;
			}
		}
	}



	public override string ToString()
	{
        if(!PathMode.HasValue)
			return "-";

        switch(PathMode.Value)
		{
			case PathModeType.SetupInstalltion:
				// Expects the path for the current mode to be set; if it is null, this line throws
				// a NullReferenceException.
				return $"setup installation, path = {SetupInstallationPath!.FullName}";

			case PathModeType.ManualInstalltion:
				return $"manual installation, frontend path = {FrontendInstallationPath!.FullName}, backend path = {BackendInstallationPath!.FullName}";

			default:
				return "-";
		}
	}
}
