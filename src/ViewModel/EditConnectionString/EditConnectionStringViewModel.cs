/*
 * Backs the connection string editing dialog: it lists the local SQL Server instances, loads the
 * stored connection string values into bindable properties, and turns the user's edits back into a
 * key-to-value dictionary. The constructor creates the commands, fills the instance list and then
 * imports the stored configuration, in that order. EditConnectionStringCommand receives this view
 * model and the shared FullConfiguration. Each property setter ignores an unchanged value and
 * otherwise raises OnPropertyChanged, so bindings refresh only on real changes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.EditConnectionString.Commands;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration.Database;
using IXSALIA.Utils.SqlServer;
using IXSALIA.Utils.SqlServer.Compatibility;
using IXSALIA.Utils.SqlServer.Version;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.EditConnectionString {
    public class EditConnectionStringViewModel : BaseViewModel {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<EditConnectionStringViewModel>();

        /// <summary>
        /// Shared configuration that is read during import and handed to
        /// EditConnectionStringCommand; this class itself only reads from it.
        /// </summary>
        private readonly FullConfiguration fullConfiguration;
        private CloseWindowCommand closeWindowCommand;
        private EditConnectionStringCommand editConnectionStringCommand;
        private OpenUriCommand openUriCommand;
        private bool wasEdited;
        private ConnectionStringInputType inputType;
        /// <summary>
        /// Starts as SelectLocalInstance, but the import sets ManualSelection and switches back
        /// only when the stored data source matches a listed instance.
        /// </summary>
        private SqlServerSelectionModeType sqlServerSelectionMode = SqlServerSelectionModeType.SelectLocalInstance;
        private SqlServerInstanceViewModel selectedLocalSqlServerInstance;
        private string connectionString;
        private string dataSource;
        private string initialCatalog;
        private bool integratedSecurity;
        private string userId;
        private string password;

        /// <summary>
        /// The getter-only property fixes the list instance, and InitLocalSqlServerInstances clears
        /// and refills its contents.
        /// </summary>
        public IList<SqlServerInstanceViewModel> LocalSqlServerInstances { get; } =
            new List<SqlServerInstanceViewModel>();

        public EditConnectionStringViewModel(FullConfiguration fullConfiguration) {
            this.fullConfiguration = fullConfiguration;

            InitCommands();
            // Must run before ImportFullConfiguration, because
            // ImportDataSourceFromFullConfiguration looks up the stored data source in
            // LocalSqlServerInstances, which would still be empty otherwise.
            InitLocalSqlServerInstances();
            ImportFullConfiguration();
        }

        public CloseWindowCommand CloseWindowCommand {
            get => closeWindowCommand;
            set {
                if (Equals(closeWindowCommand, value)) {
                    return;
                }

                closeWindowCommand = value;
                OnPropertyChanged(nameof(CloseWindowCommand));
            }
        }

        public EditConnectionStringCommand EditConnectionStringCommand {
            get => editConnectionStringCommand;
            set {
                if (Equals(editConnectionStringCommand, value)) {
                    return;
                }

                editConnectionStringCommand = value;
                OnPropertyChanged(nameof(EditConnectionStringCommand));
            }
        }

        public OpenUriCommand OpenUriCommand {
            get => openUriCommand;
            set {
                if (Equals(openUriCommand, value)) {
                    return;
                }

                openUriCommand = value;
                OnPropertyChanged(nameof(OpenUriCommand));
            }
        }

        public bool WasEdited {
            get => wasEdited;
            set {
                if (wasEdited == value) {
                    return;
                }

                wasEdited = value;
                OnPropertyChanged(nameof(WasEdited));
            }
        }

        public ConnectionStringInputType InputType {
            get => inputType;
            set {
                if (inputType == value) {
                    return;
                }

                inputType = value;
                OnPropertyChanged(nameof(InputType));
            }
        }

        public SqlServerSelectionModeType SqlServerSelectionMode {
            get => sqlServerSelectionMode;
            set {
                if (sqlServerSelectionMode == value) {
                    return;
                }

                sqlServerSelectionMode = value;
                OnPropertyChanged(nameof(SqlServerSelectionMode));
            }
        }

        public SqlServerInstanceViewModel SelectedLocalSqlServerInstance {
            get => selectedLocalSqlServerInstance;
            set {
                if (Equals(selectedLocalSqlServerInstance, value)) {
                    return;
                }

                selectedLocalSqlServerInstance = value;
                OnPropertyChanged(nameof(SelectedLocalSqlServerInstance));
            }
        }

        /// <summary>
        /// Static, so it needs no instance; it turns the download Uri for the current OS into its
        /// absolute string form for binding.
        /// </summary>
        public static string SqlServerDownloadLinkAsString {
            get {
                return SqlServerInformation.GetDownloadLinkForCurrentOs().AbsoluteUri;
            }
        }

        public string ConnectionString {
            get => connectionString;
            set {
                // The ordinal comparison means a change only in letter case still counts as a
                // change and raises the event; the other string properties follow the same rule.
                if (string.Equals(connectionString, value, StringComparison.Ordinal)) {
                    return;
                }

                connectionString = value;
                OnPropertyChanged(nameof(ConnectionString));
            }
        }

        public string DataSource {
            get => dataSource;
            set {
                if (string.Equals(dataSource, value, StringComparison.Ordinal)) {
                    return;
                }

                dataSource = value;
                OnPropertyChanged(nameof(DataSource));
            }
        }

        public string InitialCatalog {
            get => initialCatalog;
            set {
                if (string.Equals(initialCatalog, value, StringComparison.Ordinal)) {
                    return;
                }

                initialCatalog = value;
                OnPropertyChanged(nameof(InitialCatalog));
            }
        }

        public bool IntegratedSecurity {
            get => integratedSecurity;
            set {
                if (integratedSecurity == value) {
                    return;
                }

                integratedSecurity = value;
                OnPropertyChanged(nameof(IntegratedSecurity));
            }
        }

        public string UserId {
            get => userId;
            set {
                if (string.Equals(userId, value, StringComparison.Ordinal)) {
                    return;
                }

                userId = value;
                OnPropertyChanged(nameof(UserId));
            }
        }

        public string Password {
            get => password;
            set {
                if (string.Equals(password, value, StringComparison.Ordinal)) {
                    return;
                }

                password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        /// <summary>
        /// Builds the values to write: InitialCatalog and IntegratedSecurity always, the
        /// credentials only for SQL authentication, and DataSource from whichever selection mode is
        /// active. Values are typed object, so IntegratedSecurity goes in as a bool and the rest as
        /// strings.
        /// </summary>
        public IDictionary<ConnectionStringKeyType, object> GetConfiguredConfigurationStringAsDictionary() {
            var newConfiguredConnectionStringDictionary = new Dictionary<ConnectionStringKeyType, object> {
                [ConnectionStringKeyType.InitialCatalog] = InitialCatalog,
                [ConnectionStringKeyType.IntegratedSecurity] = IntegratedSecurity,
            };

            // With integrated security the UserId and Password keys are left out entirely, not set
            // to empty strings; for example, IntegratedSecurity = true yields exactly three keys:
            // InitialCatalog, IntegratedSecurity and DataSource.
            if (!IntegratedSecurity) {
                newConfiguredConnectionStringDictionary[ConnectionStringKeyType.UserId] = UserId;
                newConfiguredConnectionStringDictionary[ConnectionStringKeyType.Password] = Password;
            }

            string newConfiguredDataSource;
            switch (SqlServerSelectionMode) {
                case SqlServerSelectionModeType.SelectLocalInstance:
                    // When no local instance is selected, for example because none were found, the
                    // data source becomes an empty string rather than null.
                    newConfiguredDataSource = SelectedLocalSqlServerInstance?.Name ?? string.Empty;
                    break;
                case SqlServerSelectionModeType.ManualSelection:
                    // In manual mode the typed DataSource is used as it is, even if a local
                    // instance is also selected in the list.
                    newConfiguredDataSource = DataSource;
                    break;
                default:
                    // Throws for any selection mode other than the two handled here.
                    throw new ArgumentOutOfRangeException(nameof(SqlServerSelectionMode), SqlServerSelectionMode, null);
            }

            newConfiguredConnectionStringDictionary[ConnectionStringKeyType.DataSource] = newConfiguredDataSource;


            return newConfiguredConnectionStringDictionary;
        }

        private void InitCommands() {
            CloseWindowCommand = new CloseWindowCommand(this);
            EditConnectionStringCommand = new EditConnectionStringCommand(this, fullConfiguration);
            OpenUriCommand = new OpenUriCommand();
        }

        private void InitLocalSqlServerInstances() {
            LocalSqlServerInstances?.Clear();

            // The names are read once into a list, and the loop then creates one SqlServerInstance
            // per name to read its version and compatibility.
            var sqlServerNames = SqlServerInformation.GetLocalServers().ToList();
            foreach (string sqlServerName in sqlServerNames) {
                SqlServerInstanceDto instanceDto = null;
                // A failing query for one instance is logged and does not stop the loop; that
                // instance is still listed, with Unknown version and compatibility.
                try {
                    // The using block disposes the SqlServerInstance as soon as its information
                    // has been read.
                    using (var sqlServerInstance = new SqlServerInstance(sqlServerName)) {
                        instanceDto = sqlServerInstance.GetSqlServerInstanceInformation();
                    }
                } catch (Exception e) {
                    logger.Error($"could not get SQL Server instance information (name = {sqlServerName})", e);
                }

                var viewModel = new SqlServerInstanceViewModel {
                    Name = sqlServerName,
                    Version = instanceDto?.Version ?? SqlServerInstanceVersionType.Unknown,
                    Compatibility = instanceDto?.Compatibility ?? SqlServerVersionCompatibilityType.Unknown,
                };

                LocalSqlServerInstances.Add(viewModel);
            }

            // Preselects the first instance, or null when the list is empty;
            // ImportDataSourceFromFullConfiguration may replace this choice.
            SelectedLocalSqlServerInstance = LocalSqlServerInstances.FirstOrDefault();
        }

        /// <summary>
        /// Copies each stored connection string value into its property, then chooses the input
        /// type from the keys the stored string contains.
        /// </summary>
        private void ImportFullConfiguration() {
            ConnectionStringConfiguration connectionStringConfiguration =
                fullConfiguration.DatabaseConfiguration.ConnectionStringConfiguration;

            ConnectionString = connectionStringConfiguration.ConnectionString;
            // Besides DataSource, this also sets SqlServerSelectionMode and may change
            // SelectedLocalSqlServerInstance.
            ImportDataSourceFromFullConfiguration();
            InitialCatalog = connectionStringConfiguration.InitialCatalog;
            IntegratedSecurity = connectionStringConfiguration.IntegratedSecurity;
            UserId = connectionStringConfiguration.UserId;
            Password = connectionStringConfiguration.Password;

            // Unknown keys are dropped and duplicates collapsed before the comparison, so a string
            // that repeats a required key or carries an unrecognized key is judged only by its
            // known, distinct keys.
            IEnumerable<ConnectionStringKeyType> keyTypes = connectionStringConfiguration
                .Where(kvp => kvp.IsKeyTypeKnown)
                .Select(kvp => kvp.KeyType)
                .Distinct()
                .ToList();
            InputType = ConnectionStringKeyTypeUtils.InvestigateInputType(keyTypes);
        }

        /// <summary>
        /// Defaults to ManualSelection and switches to SelectLocalInstance only when the stored
        /// data source is found by exact, case-sensitive name in LocalSqlServerInstances.
        /// </summary>
        private void ImportDataSourceFromFullConfiguration() {
            ConnectionStringConfiguration connectionStringConfiguration =
                fullConfiguration.DatabaseConfiguration.ConnectionStringConfiguration;

            DataSource = connectionStringConfiguration.DataSource;
            SqlServerSelectionMode = SqlServerSelectionModeType.ManualSelection;

            // A local match can come from a name that SqlServerInstanceNameUtils accepts as a
            // local instance name, or from a data source equal to the machine name; for example,
            // with machine name PC1 and PC1 in the list, the data source PC1 selects that entry.
            if (SqlServerInstanceNameUtils.IsNameOfLocalSqlServerInstance(DataSource)) {
                SqlServerInstanceViewModel localInstance =
                    LocalSqlServerInstances.FirstOrDefault(x => x.Name == DataSource);
                // FirstOrDefault yields null when nothing matches, and IndexOf(null) then returns
                // -1 because the list holds no null entries, so manual mode stays on and the first
                // instance remains preselected.
                int instanceIndex = LocalSqlServerInstances.IndexOf(localInstance);
                if (instanceIndex >= 0) {
                    SelectedLocalSqlServerInstance = LocalSqlServerInstances[instanceIndex];
                    SqlServerSelectionMode = SqlServerSelectionModeType.SelectLocalInstance;
                }
            } else if (DataSource == Environment.MachineName) {
                SqlServerInstanceViewModel defaultInstance =
                    LocalSqlServerInstances.FirstOrDefault(x => x.Name == Environment.MachineName);
                int instanceIndex = LocalSqlServerInstances.IndexOf(defaultInstance);
                if (instanceIndex >= 0) {
                    SelectedLocalSqlServerInstance = LocalSqlServerInstances[instanceIndex];
                    SqlServerSelectionMode = SqlServerSelectionModeType.SelectLocalInstance;
                }
            }
        }
    }
}
