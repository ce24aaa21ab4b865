/*
 * Stores two settings as JSON strings in the application's user settings. Each setter serializes
 * its DTO with Json.NET, writes the text to Settings.Default and saves it at once. Each getter
 * reads that text back through GetConfigurationValue. The nullable property types aside, reading
 * always yields an object.
 */
using System;
using System.ComponentModel.Design;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Dto;
using Newtonsoft.Json;

// ReSharper disable once CheckNamespace (File scoped namespaces)
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Configuration;

public static class ConfigurationProvider
{
	private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(ConfigurationProvider));
	


	public static SelectedTimeMasterWebInstallationDto? SelectedTimeMasterWebInstallation
	{
		get => GetConfigurationValue<SelectedTimeMasterWebInstallationDto>(Settings.Default.SelectedTimeMasterWebInstallation);
		set
		{
			// A null value serializes to the text "null", which later deserializes to null and so
			// reads back as a new default object.
			var json = JsonConvert.SerializeObject(value);
			Settings.Default.SelectedTimeMasterWebInstallation = json;
			Settings.Default.Save();
		}
	}

	public static SelectedDiagnosisDataFilePathDto? SelectedLogFileZipPath
	{
		get => GetConfigurationValue<SelectedDiagnosisDataFilePathDto>(Settings.Default.SelectedLogFileZipPath);
		set
		{
			var json = JsonConvert.SerializeObject(value);
			Settings.Default.SelectedLogFileZipPath = json;
			Settings.Default.Save();
		}
	}



	#region Utils
	/// <summary>
	/// An empty string, text that fails to parse (logged as a warning) or JSON that yields null all
	/// fall back to new T().
	/// </summary>
	private static T GetConfigurationValue<T>(string json)
		where T : class, new()
	{
		T? result = default;

		if (!string.IsNullOrEmpty(json))
		{
			try
			{
				result = JsonConvert.DeserializeObject<T>(json);
			}
			catch (Exception ex)
			{
				logger.Warn($"cannot read json for setting of type {typeof(T).Name} (json = {json})", ex);
			}
		}

		return result ?? new T();
	}
	#endregion
}
