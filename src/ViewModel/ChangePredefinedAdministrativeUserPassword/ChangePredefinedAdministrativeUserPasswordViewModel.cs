/*
 * Holds the state of the window that resets the password of a predefined administrative user, and
 * owns the three commands that act on that state. The constructor builds each command with a
 * reference back to this view model, so the commands read and write its properties directly. The
 * load command fills IsPredefinedAdministrativeUserExisting and, only when that is true,
 * PredefinedAdministrativeUserName. The recover command reads both of them together with
 * PredefinedAdministrativeUserPassword, and both commands run CloseWindowCommand when they finish
 * or fail. Each setter returns early when the value is unchanged and otherwise raises
 * OnPropertyChanged with its own property name, so bound views refresh only on real changes.
 */
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ChangePredefinedAdministrativeUserPassword.Commands;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ChangePredefinedAdministrativeUserPassword
{
    public class ChangePredefinedAdministrativeUserPasswordViewModel : BaseViewModel
    {
        private LoadConfigurationFromDatabaseCommand loadConfigurationFromDatabaseCommand;
        private CloseWindowCommand closeWindowCommand;
        private RecoverPredefinedAdministrativeUserCommand recoverPredefinedAdministrativeUserCommand;

        /// <summary>
        /// Stays false until the load command finds the user in the database. The recover command
        /// passes PredefinedAdministrativeUserName to the database only while this is false.
        /// </summary>
        private bool isPredefinedAdministrativeUserExisting = false;
        private string predefinedAdministrativeUserName;
        /// <summary>
        /// Kept as a plain string and handed unchanged to the recover command's database call.
        /// </summary>
        private string predefinedAdministrativeUserPassword;
        public LoadConfigurationFromDatabaseCommand LoadConfigurationFromDatabaseCommand
        {
            get
            {
                return loadConfigurationFromDatabaseCommand;
            }
            set
            {
                // object.Equals is also true when both values are null, so assigning null to a
                // null field raises no notification.
                if (object.Equals(loadConfigurationFromDatabaseCommand, value))
                {
                    return;
                }
                loadConfigurationFromDatabaseCommand = value;
                OnPropertyChanged(nameof(LoadConfigurationFromDatabaseCommand));
            }
        }

        public RecoverPredefinedAdministrativeUserCommand RecoverPredefinedAdministrativeUserCommand
        {
            get
            {
                return recoverPredefinedAdministrativeUserCommand;
            }
            set
            {
                if (object.Equals(recoverPredefinedAdministrativeUserCommand, value))
                {
                    return;
                }
                recoverPredefinedAdministrativeUserCommand = value;
                OnPropertyChanged(nameof(RecoverPredefinedAdministrativeUserCommand));
            }
        }

        public CloseWindowCommand CloseWindowCommand
        {
            get
            {
                return closeWindowCommand;
            }
            set
            {
                if (object.Equals(closeWindowCommand, value))
                {
                    return;
                }
                closeWindowCommand = value;
                OnPropertyChanged(nameof(CloseWindowCommand));
            }
        }

        public bool IsPredefinedAdministrativeUserExisting
        {
            get
            {
                return isPredefinedAdministrativeUserExisting;
            }
            set
            {
                if (isPredefinedAdministrativeUserExisting == value)
                {
                    return;
                }

                isPredefinedAdministrativeUserExisting = value;
                OnPropertyChanged(nameof(IsPredefinedAdministrativeUserExisting));
            }
        }

        public string PredefinedAdministrativeUserName
        {
            get
            {
                return predefinedAdministrativeUserName;
            }
            set
            {
                // The comparison is ordinal, so names that differ only in letter case count as a
                // change and raise a notification.
                if (string.Equals(predefinedAdministrativeUserName, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                predefinedAdministrativeUserName = value;
                OnPropertyChanged(nameof(PredefinedAdministrativeUserName));
            }
        }

        public string PredefinedAdministrativeUserPassword
        {
            get
            {
                return predefinedAdministrativeUserPassword;
            }
            set
            {
                // Ordinal comparison, as for the name, so any character difference in the password
                // raises a notification.
                if (string.Equals(predefinedAdministrativeUserPassword, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                predefinedAdministrativeUserPassword = value;
                OnPropertyChanged(nameof(PredefinedAdministrativeUserPassword));
            }
        }
        /// <summary>
        /// The commands are created here, so they exist before any binding or command reads them.
        /// </summary>
        public ChangePredefinedAdministrativeUserPasswordViewModel()
        {
            InitCommands();
        }

        /// <summary>
        /// All three commands are assigned before the constructor returns, so CloseWindowCommand is
        /// already set when either async command later calls it on failure or completion.
        /// </summary>
        private void InitCommands()
        {
            LoadConfigurationFromDatabaseCommand = new LoadConfigurationFromDatabaseCommand(this);
            CloseWindowCommand = new CloseWindowCommand(this);
            RecoverPredefinedAdministrativeUserCommand = new RecoverPredefinedAdministrativeUserCommand(this);
        }
    }
}
