/*
 * Applies the connection string dialog. It builds a string from the view model, stores it in the
 * shared configuration, writes ConnectionStrings.config and then closes the window. If either the
 * store step or the write step fails, it shows a message and returns early, leaving the window
 * open and WasEdited unchanged. Callers can therefore read WasEdited to learn whether anything was
 * saved.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration.Database;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.EditConnectionString.Commands
{
	public class EditConnectionStringCommand : BaseAsyncCommand
	{
		private static readonly ILogger logger = LoggingFactory.CreateLogger<EditConnectionStringCommand>();

		private readonly EditConnectionStringViewModel editConnectionStringViewModel;

		private readonly FullConfiguration fullConfiguration;

		public EditConnectionStringCommand(EditConnectionStringViewModel editConnectionStringViewModel, FullConfiguration fullConfiguration)
		{
			this.editConnectionStringViewModel = editConnectionStringViewModel;
			this.fullConfiguration = fullConfiguration;
		}

		public override async Task AsyncExecution(object parameter)
		{
			string connectionString = GetConnectionStringFromViewModel();
			try
			{
				// Any exception from this assignment is treated as an unparseable string and is
				// logged only at Info level.
				fullConfiguration.DatabaseConfiguration.ConnectionStringConfiguration.ConnectionString = connectionString;
			}
			catch (Exception ex)
			{
				logger.Info("the connection string from the view model is not valid", ex);
				MessageBoxUtils.ShowError(Properties.EditConnectionStringWindow.CannotParseConnectionStringError);
				return;
			}
			try
			{
				// Runs only after the assignment succeeded. If this write fails, the configuration
				// object still keeps the new string.
				await fullConfiguration.WriteConnectionStringsConfigAsync();
			}
			catch (Exception ex)
			{
				logger.Error("cannot write connection string to ConnectionStrings.config", ex);
				MessageBoxUtils.ShowError(Properties.EditConnectionStringWindow.ConnectionStringCannotBeWrittenToFile);
				return;
			}
			// Set only after both steps succeed, just before the window closes.
			editConnectionStringViewModel.WasEdited = true;
			CloseWindow();
		}

		private string GetConnectionStringFromViewModel()
		{
			ConnectionStringInputType inputType = editConnectionStringViewModel.InputType;
			// Direct input is passed through exactly as typed, skipping the filtering below.
			if (inputType == ConnectionStringInputType.Direct)
			{
				return editConnectionStringViewModel.ConnectionString;
			}
			// Other input types keep only the keys allowed for that type. A value the dictionary
			// still holds for a key the type does not allow is dropped. Each kept key is written
			// under the keyword that ConnectionStringKeyUtils gives for it.
			IEnumerable<ConnectionStringKeyType> allowedKeyTypesForInputType = ConnectionStringKeyTypeUtils.GetAllowedKeyTypesForInputType(inputType);
			IDictionary<ConnectionStringKeyType, object> configuredConfigurationStringAsDictionary = editConnectionStringViewModel.GetConfiguredConfigurationStringAsDictionary();
			SqlConnectionStringBuilder sqlConnectionStringBuilder = new SqlConnectionStringBuilder();
			foreach (KeyValuePair<ConnectionStringKeyType, object> item in configuredConfigurationStringAsDictionary)
			{
				if (allowedKeyTypesForInputType.Contains(item.Key))
				{
					string keyName = ConnectionStringKeyUtils.ToString(item.Key);
					sqlConnectionStringBuilder[keyName] = item.Value;
				}
			}
			// The builder renders the collected pairs as a single keyword=value string separated
			// by semicolons.
			return sqlConnectionStringBuilder.ConnectionString;
		}

		private void CloseWindow()
		{
			// A fresh CloseWindowCommand is created for each close and run on the UI thread
			// through the dispatcher, after the awaited write.
			Application.Current.Dispatcher.Invoke(delegate
			{
				new CloseWindowCommand(editConnectionStringViewModel).Execute(null);
			});
		}
	}
}
