/*
 * Creates a SQL Server login from the user id and password stored in the shared configuration, on
 * the server named in the view model. Blank credentials are rejected with an error box before any
 * connection is made. Failures while connecting or creating, including a server whose
 * authentication mode is not mixed, are logged and shown as an error. Only after success does it
 * re-run the import command to refresh server state and then confirm with an information box.
 */
using System;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration.Database;
using IXSALIA.Utils.SqlServer;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigureDatabaseConnection.Commands;

public class CreateLoginCommand : BaseAsyncCommand
{
    private readonly ConfigureDatabaseConnectionViewModel viewModel;

    private static readonly ILogger logger = LoggingFactory.CreateLogger<CreateLoginCommand>();

    private readonly FullConfiguration fullConfiguration;

    public CreateLoginCommand(ConfigureDatabaseConnectionViewModel configureDatabaseConnectionViewModel, FullConfiguration fullConfiguration)
    {
        viewModel = configureDatabaseConnectionViewModel;

        this.fullConfiguration = fullConfiguration;
    }

    public override async Task AsyncExecution(object parameter)
    {
        ConnectionStringConfiguration connectionStringConfiguration = fullConfiguration.DatabaseConfiguration.ConnectionStringConfiguration;

        string userId = connectionStringConfiguration.UserId;

        string password = connectionStringConfiguration.Password;

        // Example: user id "webuser" with a password of three spaces fails here, so no server call
        // is made.
        if (!AreUserIdAndPasswordValid(userId, password))
        {
            MessageBoxUtils.ShowError(ConfigureDatabaseConnectionView.UserIdOrPasswordAreInvalidForLoginCreation);

            return;
        }

        try
        {
            await CreateLogin(userId, password);
        }
        catch (Exception e)
        {
            logger.Error("cannot create login", e);

            MessageBoxUtils.ShowError(ConfigureDatabaseConnectionView.CouldNotCreateLogin);

            return;
        }

        await viewModel.ImportSqlServerInformationBasedFullConfigurationCommand.ExecuteAsync(null);

        MessageBoxUtils.ShowInformation(ConfigureDatabaseConnectionView.UserWasCreatedSuccessfully);
    }

    /// <summary>
    /// Both values must contain at least one non-whitespace character; null, empty and
    /// whitespace-only strings are all invalid.
    /// </summary>
    private bool AreUserIdAndPasswordValid(string userId, string password)
    {
        bool isUserNameValid = !string.IsNullOrWhiteSpace(userId);

        bool isPasswordValid = !string.IsNullOrWhiteSpace(password);

        return isUserNameValid && isPasswordValid;
    }

    /// <summary>
    /// The mode check reads the view model's SqlServerAuthModeType, which the import command sets
    /// only for an available local server, so its outcome depends on the last value stored there.
    /// </summary>
    private async Task CreateLogin(string userId, string password)
    {
        // A login is only created when the server accepts SQL Server authentication; in
        // Windows-only mode this throws, so the caller reports that no login was created.
        if (viewModel.SqlServerAuthModeType != SqlServerAuthModeType.SqlServerAndWindowsAuthenticationMode) throw new InvalidOperationException("SQL Server authentication is not enabled");

        if (userId == null) return;

        // Disposed at the end of the block, also when connecting or creating the login throws.
        using (SqlServerInstance sqlServerInstance = new SqlServerInstance(viewModel.SqlServerName))
        {
            await sqlServerInstance.ConnectAsync();

            await sqlServerInstance.CreateLoginAsync(userId, password);
        }
    }
}
