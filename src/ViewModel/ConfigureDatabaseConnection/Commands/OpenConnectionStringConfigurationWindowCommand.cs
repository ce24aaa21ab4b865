/*
 * Opens the connection string editor as a modal dialog owned by the previous main window, editing
 * the shared configuration through a new EditConnectionStringViewModel. If the dialog reports an
 * edit, the database view model re-imports the configuration. It then re-runs the SQL Server
 * information command, so the displayed state matches the new settings.
 */
using System;
using System.Threading.Tasks;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.EditConnectionString;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;
using IXSALIA.Library.Utils.Logging;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigureDatabaseConnection.Commands;

public class OpenConnectionStringConfigurationWindowCommand : BaseAsyncCommand
{
    private readonly ConfigureDatabaseConnectionViewModel configureDatabaseConnectionViewModel;

    private readonly FullConfiguration fullConfiguration;

    public OpenConnectionStringConfigurationWindowCommand(ConfigureDatabaseConnectionViewModel configureDatabaseConnectionViewModel, FullConfiguration fullConfiguration)
    {
        this.configureDatabaseConnectionViewModel = configureDatabaseConnectionViewModel;

        this.fullConfiguration = fullConfiguration;
    }

    public override async Task AsyncExecution(object parameter)
    {
        EditConnectionStringViewModel editConnectionStringViewModel = new EditConnectionStringViewModel(fullConfiguration);

        // Dispatcher.Invoke runs the window code on the UI thread and blocks until it returns, and
        // ShowDialog returns only when the window closes, so WasEdited is read after the user has
        // finished.
        Application.Current.Dispatcher.Invoke(() =>
        {
            View.EditConnectionStringWindow editConnectionStringWindow = new View.EditConnectionStringWindow(editConnectionStringViewModel)
            {
                Owner = WindowUtils.GetPreviousMainWindow()
            };

            editConnectionStringWindow.ShowDialog();
        });

        // Closing the dialog without an edit leaves the view model and its server state untouched.
        if (editConnectionStringViewModel.WasEdited)
        {
            configureDatabaseConnectionViewModel.ImportFullConfiguration();

            await configureDatabaseConnectionViewModel.ImportSqlServerInformationBasedFullConfigurationCommand.AsyncExecution(null);
        }
    }
}
