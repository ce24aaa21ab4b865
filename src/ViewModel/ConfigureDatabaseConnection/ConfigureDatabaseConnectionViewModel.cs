/*
 * Holds the state of the database connection page: the connection string of the shared
 * FullConfiguration as key/value rows, flags describing the SQL Server and its database, and the
 * commands that act on them. The constructor registers the row collection for cross-thread
 * binding, creates the commands and fills the rows. Most commands are handed this instance and the
 * configuration. The flag setters raise change notifications for themselves and for the read-only
 * properties computed from them. Bindings on IsConfigurationValid, IsDatabaseAccessibleByUser and
 * the three compatibility warnings therefore refresh when an input changes.
 */
using System.Collections.ObjectModel;
using System.Windows.Data;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigureDatabaseConnection.Commands;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;
using IXSALIA.Utils.SqlServer;
using IXSALIA.Utils.SqlServer.Compatibility;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigureDatabaseConnection
{
    public class ConfigureDatabaseConnectionViewModel : BaseViewModel
    {
        /// <summary>
        /// Shared by all instances; the compatibility warning getters write to it when they meet an
        /// enum value they do not list.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<ConfigureDatabaseConnectionViewModel>();

        /// <summary>
        /// Passed in by the caller and handed to four of the commands, so this view model and those
        /// commands share one configuration object.
        /// </summary>
        private readonly FullConfiguration fullConfiguration;

        /// <summary>
        /// Get-only and created once, so bindings keep the same instance; ImportFullConfiguration
        /// clears and refills it instead of replacing it.
        /// </summary>
        public ObservableCollection<ConnectionStringKeyValuePairViewModel> ConnectionStringKeyValuePairs { get; } = new ObservableCollection<ConnectionStringKeyValuePairViewModel>();

        /// <summary>
        /// Starts false, so IsConfigurationValid stays false until this is set to true.
        /// </summary>
        private bool isAuthModeMatchingConnectionString;

        /// <summary>
        /// Starts false, like isUserExisting below, so both block IsConfigurationValid until they
        /// are set.
        /// </summary>
        private bool isDatabaseExisting;
        private bool isUserExisting;
        /// <summary>
        /// Starts true, unlike the other flags, so an owner check that has not run does not by
        /// itself make IsConfigurationValid false.
        /// </summary>
        private bool isDatabaseOwnerMatchingUser = true;

        private bool integratedSecurity;
        /// <summary>
        /// Null means no access test result is set yet; IsDatabaseAccessibleByUser passes that on
        /// as null.
        /// </summary>
        private AccessDatabaseTestResultType? accessDatabaseTestResult;
        /// <summary>
        /// Starts as Unknown, so the unknown-compatibility warning is shown until another value is
        /// assigned.
        /// </summary>
        private SqlServerVersionCompatibilityType compatibilityOfConfiguredSqlServer = SqlServerVersionCompatibilityType.Unknown;

        /// <summary>
        /// Lock object used both by ImportFullConfiguration and, through
        /// EnableCollectionSynchronization, by WPF when it reads the collection.
        /// </summary>
        private readonly object lockObjectConnectionStringKeyValuePairs = new object();

        private OpenConnectionStringConfigurationWindowCommand openConnectionStringConfigurationWindowCommand;
        private ActivateMixedModeCommand activateMixedModeCommand;
        private ImportSqlServerInformationBasedFullConfigurationCommand importSqlServerInformationBasedFullConfigurationCommand;
        private CreateLoginCommand createLoginCommand;
        private CreateDatabaseCommand createDatabaseCommand;
        private ShowInformationDialogCommand showInformationDialogCommand;
        private OpenEventLogWithFilterForMsSqlServerCommand openEventLogWithFilterForMsSqlServerCommand;

        private string sqlServerName;

        private LocalSqlServerAvailabilityType localSqlServerAvailability;
        private SqlServerAuthModeType sqlServerAuthModeType;
        /// <summary>
        /// Starts as Pending until a value is assigned.
        /// </summary>
        private SqlServerAdministrationStateType sqlServerAdministrationStateType = SqlServerAdministrationStateType.Pending;

        public ConfigureDatabaseConnectionViewModel(FullConfiguration fullConfiguration)
        {
            // Must come before the first fill, so WPF takes the same lock when it reads the
            // collection and the list can be changed from threads other than the UI thread.
            BindingOperations.EnableCollectionSynchronization(ConnectionStringKeyValuePairs, lockObjectConnectionStringKeyValuePairs);

            this.fullConfiguration = fullConfiguration;

            // Both calls read fullConfiguration, so it must be assigned before them.
            InitCommands();
            ImportFullConfiguration();
        }

        public OpenConnectionStringConfigurationWindowCommand OpenConnectionStringConfigurationWindowCommand
        {
            get => openConnectionStringConfigurationWindowCommand;
            set
            {
                // Like every setter here, returns early on an equal value, so no PropertyChanged
                // event fires without a change.
                if (Equals(openConnectionStringConfigurationWindowCommand, value)) { return; }
                openConnectionStringConfigurationWindowCommand = value;
                OnPropertyChanged(nameof(OpenConnectionStringConfigurationWindowCommand));
            }
        }

        public ActivateMixedModeCommand ActivateMixedModeCommand
        {
            get => activateMixedModeCommand;
            set
            {
                if (Equals(activateMixedModeCommand, value)) { return; }
                activateMixedModeCommand = value;
                OnPropertyChanged(nameof(ActivateMixedModeCommand));
            }
        }

        public ImportSqlServerInformationBasedFullConfigurationCommand ImportSqlServerInformationBasedFullConfigurationCommand
        {
            get => importSqlServerInformationBasedFullConfigurationCommand;
            set
            {
                if (Equals(importSqlServerInformationBasedFullConfigurationCommand, value)) { return; }
                importSqlServerInformationBasedFullConfigurationCommand = value;
                OnPropertyChanged(nameof(ImportSqlServerInformationBasedFullConfigurationCommand));
            }
        }

        public CreateLoginCommand CreateLoginCommand
        {
            get => createLoginCommand;
            set
            {
                if (Equals(createLoginCommand, value)) { return; }
                createLoginCommand = value;
                OnPropertyChanged(nameof(CreateLoginCommand));
            }
        }

        public CreateDatabaseCommand CreateDatabaseCommand
        {
            get => createDatabaseCommand;
            set
            {
                if (Equals(createDatabaseCommand, value)) { return; }
                createDatabaseCommand = value;
                OnPropertyChanged(nameof(CreateDatabaseCommand));
            }
        }

        public ShowInformationDialogCommand ShowInformationDialogCommand
        {
            get => showInformationDialogCommand;
            set
            {
                if (Equals(showInformationDialogCommand, value)) { return; }
                showInformationDialogCommand = value;
                OnPropertyChanged(nameof(ShowInformationDialogCommand));
            }
        }

        public OpenEventLogWithFilterForMsSqlServerCommand OpenEventLogWithFilterForMsSqlServerCommand
        {
            get => openEventLogWithFilterForMsSqlServerCommand;
            set
            {
                if (Equals(openEventLogWithFilterForMsSqlServerCommand, value)) { return; }
                openEventLogWithFilterForMsSqlServerCommand = value;
                OnPropertyChanged(nameof(OpenEventLogWithFilterForMsSqlServerCommand));
            }
        }

        public string SqlServerName
        {
            get => sqlServerName;
            set
            {
                // Ordinal comparison: names that differ only in letter case count as a change.
                if (string.Equals(sqlServerName, value, System.StringComparison.Ordinal)) { return; }
                sqlServerName = value;
                OnPropertyChanged(nameof(SqlServerName));
            }
        }

        public bool IntegratedSecurity
        {
            get => integratedSecurity;
            set
            {
                if (integratedSecurity == value) { return; }
                integratedSecurity = value;
                OnPropertyChanged(nameof(IntegratedSecurity));
                // IsConfigurationValid reads IntegratedSecurity, so it is re-announced here; the
                // other flag setters it depends on follow the same pattern.
                OnPropertyChanged(nameof(IsConfigurationValid));
            }
        }

        public LocalSqlServerAvailabilityType LocalSqlServerAvailability
        {
            get => localSqlServerAvailability;
            set
            {
                // Read by ActivateMixedModeCommand, which does nothing unless this is Available.
                if (localSqlServerAvailability == value) { return; }
                localSqlServerAvailability = value;
                OnPropertyChanged(nameof(LocalSqlServerAvailability));
            }
        }

        public SqlServerAuthModeType SqlServerAuthModeType
        {
            get => sqlServerAuthModeType;
            set
            {
                if (sqlServerAuthModeType == value) { return; }
                sqlServerAuthModeType = value;
                OnPropertyChanged(nameof(SqlServerAuthModeType));
            }
        }

        public bool IsAuthModeMatchingConnectionString
        {
            get => isAuthModeMatchingConnectionString;
            set
            {
                if (isAuthModeMatchingConnectionString == value) { return; }
                isAuthModeMatchingConnectionString = value;
                OnPropertyChanged(nameof(IsAuthModeMatchingConnectionString));
                OnPropertyChanged(nameof(IsConfigurationValid));
            }
        }

        public SqlServerAdministrationStateType SqlServerAdministrationStateType
        {
            get => sqlServerAdministrationStateType;
            set
            {
                if (sqlServerAdministrationStateType == value) { return; }
                sqlServerAdministrationStateType = value;
                OnPropertyChanged(nameof(SqlServerAdministrationStateType));
            }
        }

        public bool IsDatabaseExisting
        {
            get => isDatabaseExisting;
            set
            {
                if (isDatabaseExisting == value) { return; }
                isDatabaseExisting = value;
                OnPropertyChanged(nameof(IsDatabaseExisting));
                OnPropertyChanged(nameof(IsConfigurationValid));
            }
        }

        public bool IsUserExisting
        {
            get => isUserExisting;
            set
            {
                if (isUserExisting == value) { return; }
                isUserExisting = value;
                OnPropertyChanged(nameof(IsUserExisting));
                OnPropertyChanged(nameof(IsConfigurationValid));
            }
        }

        public bool IsDatabaseOwnerMatchingUser
        {
            get => isDatabaseOwnerMatchingUser;
            set
            {
                if (isDatabaseOwnerMatchingUser == value) { return; }
                isDatabaseOwnerMatchingUser = value;
                OnPropertyChanged(nameof(IsDatabaseOwnerMatchingUser));
                OnPropertyChanged(nameof(IsConfigurationValid));
            }
        }

        public AccessDatabaseTestResultType? AccessDatabaseTestResult
        {
            get => accessDatabaseTestResult;
            set
            {
                if (accessDatabaseTestResult == value) { return; }
                accessDatabaseTestResult = value;
                OnPropertyChanged(nameof(AccessDatabaseTestResult));
                // Both derived properties depend on this value, so bindings to them are told to
                // re-read it.
                OnPropertyChanged(nameof(IsDatabaseAccessibleByUser));
                OnPropertyChanged(nameof(IsConfigurationValid));
            }
        }

        /// <summary>
        /// Null while no test result is set; true only for Successful; any other result, including
        /// values not listed, gives false.
        /// </summary>
        public bool? IsDatabaseAccessibleByUser
        {
            get
            {
                switch (AccessDatabaseTestResult)
                {
                    case null:
                        return null;
                    case AccessDatabaseTestResultType.Successful:
                        return true;
                    case AccessDatabaseTestResultType.AuthenticationOfUserFailed:
                    case AccessDatabaseTestResultType.Timeout:
                    case AccessDatabaseTestResultType.UserCannotAccessDatabase:
                    case AccessDatabaseTestResultType.UnknownError:
                        return false;
                    // Any value not named above also counts as not accessible.
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// All checks must pass. With IntegratedSecurity true, the user and owner checks are
        /// skipped: matching auth mode, an existing database and a Successful test give true even
        /// if IsUserExisting is false. With IntegratedSecurity false and
        /// IsDatabaseOwnerMatchingUser false, the result is false whatever the test says.
        /// </summary>
        public bool IsConfigurationValid
        {
            get
            {
                if (!IsAuthModeMatchingConnectionString) { return false; }
                if (!IsDatabaseExisting) { return false; }

                if (!IntegratedSecurity)
                {
                    if (!IsUserExisting) { return false; }
                    if (!IsDatabaseOwnerMatchingUser) { return false; }
                }

                // A null result, meaning no test result is recorded, also fails this comparison.
                if (AccessDatabaseTestResult != AccessDatabaseTestResultType.Successful) { return false; }

                return true;
            }
        }

        public SqlServerVersionCompatibilityType CompatibilityOfConfiguredSqlServer
        {
            get => compatibilityOfConfiguredSqlServer;
            set
            {
                if (compatibilityOfConfiguredSqlServer == value) { return; }
                compatibilityOfConfiguredSqlServer = value;
                OnPropertyChanged(nameof(CompatibilityOfConfiguredSqlServer));
                // All three warning flags are computed from this value, so each one is
                // re-announced.
                OnPropertyChanged(nameof(IsShowingCompatibilityWarningForTooOldSqlServer));
                OnPropertyChanged(nameof(IsShowingCompatibilityWarningForTooNewSqlServer));
                OnPropertyChanged(nameof(IsShowingWarningForUnknownCompatibilityOfLocalSqlServer));
            }
        }

        /// <summary>
        /// True only for ProbablyCompatible; values not listed are logged as a warning and give
        /// false.
        /// </summary>
        public bool IsShowingCompatibilityWarningForTooOldSqlServer
        {
            get
            {
                switch (CompatibilityOfConfiguredSqlServer)
                {
                    case SqlServerVersionCompatibilityType.Compatible: { return false; }
                    case SqlServerVersionCompatibilityType.ProbablyCompatible: { return true; }
                    case SqlServerVersionCompatibilityType.Unknown: { return false; }
                    case SqlServerVersionCompatibilityType.ProbablyTooNew: { return false; }
                    default:
                        // The warning is written on every read of an unlisted value, and the
                        // warning flag stays false.
                        logger.Warn($"{nameof(SqlServerVersionCompatibilityType)} {CompatibilityOfConfiguredSqlServer.GetNameOfValue()} is unknown");
                        return false;
                }
            }
        }

        /// <summary>
        /// True only for ProbablyTooNew; unlisted values are logged and give false.
        /// </summary>
        public bool IsShowingCompatibilityWarningForTooNewSqlServer
        {
            get
            {
                switch (CompatibilityOfConfiguredSqlServer)
                {
                    case SqlServerVersionCompatibilityType.Compatible:
                    case SqlServerVersionCompatibilityType.ProbablyCompatible:
                    case SqlServerVersionCompatibilityType.Unknown:
                        return false;
                    case SqlServerVersionCompatibilityType.ProbablyTooNew:
                        return true;
                    default:
                        logger.Warn($"{nameof(SqlServerVersionCompatibilityType)} {CompatibilityOfConfiguredSqlServer.GetNameOfValue()} is unknown");
                        return false;
                }
            }
        }

        /// <summary>
        /// True only for Unknown, which is also the start value; unlisted values give false without
        /// a log entry.
        /// </summary>
        public bool IsShowingWarningForUnknownCompatibilityOfLocalSqlServer
        {
            get
            {
                switch (CompatibilityOfConfiguredSqlServer)
                {
                    case SqlServerVersionCompatibilityType.Compatible:
                    case SqlServerVersionCompatibilityType.ProbablyCompatible:
                    case SqlServerVersionCompatibilityType.ProbablyTooNew:
                        return false;
                    case SqlServerVersionCompatibilityType.Unknown:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// The first five commands get this view model, and four of them also get the
        /// configuration; the last two need neither. Each one is assigned through its property, so
        /// PropertyChanged fires for its binding.
        /// </summary>
        private void InitCommands()
        {
            OpenConnectionStringConfigurationWindowCommand = new OpenConnectionStringConfigurationWindowCommand(this, fullConfiguration);
            ActivateMixedModeCommand = new ActivateMixedModeCommand(this);
            ImportSqlServerInformationBasedFullConfigurationCommand = new ImportSqlServerInformationBasedFullConfigurationCommand(this, fullConfiguration);
            CreateLoginCommand = new CreateLoginCommand(this, fullConfiguration);
            CreateDatabaseCommand = new CreateDatabaseCommand(this, fullConfiguration);

            ShowInformationDialogCommand = new ShowInformationDialogCommand();
            OpenEventLogWithFilterForMsSqlServerCommand = new OpenEventLogWithFilterForMsSqlServerCommand();
        }

        public void ImportFullConfiguration()
        {
            // Rebuilds the list from scratch so entries removed from the configuration do not
            // linger; an empty configuration leaves an empty list. It runs under the collection's
            // lock, because the import also runs on a background thread.
            lock (lockObjectConnectionStringKeyValuePairs)
            {
                ConnectionStringKeyValuePairs?.Clear();

                // Each entry's value is turned into text with ToString, so the rows hold strings
                // whatever the stored value type; keys are copied unchanged.
                foreach (var connectionStringKeyValuePair in fullConfiguration.DatabaseConfiguration.ConnectionStringConfiguration)
                {
                    var viewModel = new ConnectionStringKeyValuePairViewModel
                    {
                        Key = connectionStringKeyValuePair.Key,
                        Value = connectionStringKeyValuePair.Value.ToString()
                    };
                    ConnectionStringKeyValuePairs?.Add(viewModel);
                }
            }
        }
    }
}
