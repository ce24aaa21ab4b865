/*
 * Opens the system event log filtered for MS SQL Server entries; any exception is logged and
 * reported in an error box instead of reaching the caller.
 */
using System;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;
using IXSALIA.Library.Utils.Logging;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigureDatabaseConnection.Commands;

public class OpenEventLogWithFilterForMsSqlServerCommand : BaseCommand
{
    private static readonly ILogger logger = LoggingFactory.CreateLogger<OpenEventLogWithFilterForMsSqlServerCommand>();

    public OpenEventLogWithFilterForMsSqlServerCommand()
    {
    }

    /// <summary>
    /// The parameter is ignored, so every invocation opens the same filtered view.
    /// </summary>
    public override void Execute(object parameter)
    {
        try
        {
            EventLogUtils.OpenEventLogWithFilterForMsSqlServer();
        }
        catch (Exception e)
        {
            logger.Error("cannot start event log filtered for MS SQL Server", e);

            MessageBoxUtils.ShowError(ConfigureDatabaseConnectionView.CannotOpenEventLog);
        }
    }
}
