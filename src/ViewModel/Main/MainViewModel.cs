/*
 * Drives the main configuration page. It builds the page's commands, receives two child view
 * models through Unity property injection, and sets a flag that controls a warning for desktop
 * editions of Windows. The constructor resolves one FullConfiguration from the container and
 * shares it with every command that needs configuration; the other commands take no arguments.
 * Each property raises a change notification only when the new value differs from the old one.
 */
using IXSALIA.Library.Utils.Common.OS;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigureDatabaseConnection;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Main.Commands;
using IXSALIA.TMWeb.ConfigurationTool.UnityConfiguration;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;
using Unity;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Main
{
    /// <summary>
    /// Ansicht-Modell für die Konfigurationsseite
    /// </summary>
    public class MainViewModel : BaseViewModel
    {
        //----------------------------------------------------------------------------------------
        // instance members
        //----------------------------------------------------------------------------------------
        private OpenInfoWindowCommand _openInfoWindowCommand;

        private OpenLogFilesDirectoryCommand _openLogFilesDirectoryCommand;

        private ChangeTimemasterInstallationCommand _changeTimemasterInstallationCommand;

        private ConfigurePlus6SyncCommand _configurePlus6SyncCommand;

        private ConfigurePlus7SyncCommand _configurePlus7SyncCommand;

        private SeeConfigurationFilesCommand _seeConfigurationFilesCommand;

        private ZipLogFilesCommand _zipLogFilesCommand;

        private ChangePredefinedAdministrativeUserPasswordCommand _changePredefinedAdministrativeUserPasswordCommand;

        /// <summary>
        /// Stays null until Unity performs property injection through the [Dependency] property,
        /// which happens after the constructor has run; it also stays null if the view model is
        /// created with new.
        /// </summary>
        private ComponentsViewModel _componentsViewModel;

        /// <summary>
        /// Injected the same way as ComponentsViewModel, so it is null while the constructor runs.
        /// </summary>
        private ConfigureDatabaseConnectionViewModel _configureDatabaseConnectionViewModel;

        /// <summary>
        /// Starts as true and is overwritten by SetFlags in the constructor.
        /// </summary>
        private bool _showWarningForDesktopOperatingSystem = true;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="MainViewModel"/> Klasse.
        /// </summary>
        public MainViewModel()
        {
            // Both steps assign through the public setters, so each assignment goes through the
            // equality guard and may raise PropertyChanged.
            InitCommands();
            // The operating system is read only once here; this class does not refresh the flag
            // later.
            SetFlags();
        }

        /// <summary>
        /// Befehl zum Anzeigen des Info-Fensters
        /// </summary>
        public OpenInfoWindowCommand OpenInfoWindowCommand
        {
            get
            {
                // Not null after construction, because InitCommands assigns it; it changes only if
                // a caller sets the property.
                return _openInfoWindowCommand;
            }
            set
            {
                // object.Equals compares references unless the command type overrides Equals, so
                // assigning the same instance again raises no notification.
                if (object.Equals(_openInfoWindowCommand, value)) return;
                _openInfoWindowCommand = value;
                OnPropertyChanged(nameof(OpenInfoWindowCommand));
            }
        }

        /// <summary>
        /// Befehl zum Öffnen des Logdatei-Verzeichnis
        /// </summary>
        public OpenLogFilesDirectoryCommand OpenLogFilesDirectoryCommand
        {
            get
            {
                return _openLogFilesDirectoryCommand;
            }
            set
            {
                if (object.Equals(_openLogFilesDirectoryCommand, value)) return;
                _openLogFilesDirectoryCommand = value;
                // The event name comes from nameof, so it stays in step with the property name if
                // the property is renamed.
                OnPropertyChanged(nameof(OpenLogFilesDirectoryCommand));
            }
        }

        /// <summary>
        /// Befehl zum Ändern der Pfade der TimeMaster WEB Installation
        /// </summary>
        public ChangeTimemasterInstallationCommand ChangeTimemasterInstallationCommand
        {
            get
            {
                return _changeTimemasterInstallationCommand;
            }
            set
            {
                if (object.Equals(_changeTimemasterInstallationCommand, value)) return;
                _changeTimemasterInstallationCommand = value;
                OnPropertyChanged(nameof(ChangeTimemasterInstallationCommand));
            }
        }

        /// <summary>
        /// Befehl zum Konfigurieren der einfachen PLUS 6-Synchronisation
        /// </summary>
        public ConfigurePlus6SyncCommand ConfigurePlus6SyncCommand
        {
            get
            {
                return _configurePlus6SyncCommand;
            }
            set
            {
                if (object.Equals(_configurePlus6SyncCommand, value)) return;
                _configurePlus6SyncCommand = value;
                OnPropertyChanged(nameof(ConfigurePlus6SyncCommand));
            }
        }

        /// <summary>
        /// Befehl zum Konfigurieren der einfachen PLUS 7-Synchronisation
        /// </summary>
        public ConfigurePlus7SyncCommand ConfigurePlus7SyncCommand
        {
            get
            {
                return _configurePlus7SyncCommand;
            }
            set
            {
                // Null may be assigned, and it raises a notification like any other change.
                if (object.Equals(_configurePlus7SyncCommand, value)) return;
                _configurePlus7SyncCommand = value;
                OnPropertyChanged(nameof(ConfigurePlus7SyncCommand));
            }
        }

        /// <summary>
        /// Befehl zum Anzeigen der Konfigurationsdateien
        /// </summary>
        public SeeConfigurationFilesCommand SeeConfigurationFilesCommand
        {
            get
            {
                return _seeConfigurationFilesCommand;
            }
            set
            {
                if (object.Equals(_seeConfigurationFilesCommand, value)) return;
                _seeConfigurationFilesCommand = value;
                OnPropertyChanged(nameof(SeeConfigurationFilesCommand));
            }
        }

        /// <summary>
        /// Befehl zum Komprimieren der Logdateien
        /// </summary>
        public ZipLogFilesCommand ZipLogFilesCommand
        {
            get
            {
                return _zipLogFilesCommand;
            }
            set
            {
                if (object.Equals(_zipLogFilesCommand, value)) return;
                _zipLogFilesCommand = value;
                OnPropertyChanged(nameof(ZipLogFilesCommand));
            }
        }

        /// <summary>
        /// Befehl zum Ändern des Passworts des vordefinierten Administrationsbenutzers
        /// </summary>
        public ChangePredefinedAdministrativeUserPasswordCommand ChangePredefinedAdministrativeUserPasswordCommand
        {
            get
            {
                return _changePredefinedAdministrativeUserPasswordCommand;
            }
            set
            {
                if (object.Equals(_changePredefinedAdministrativeUserPasswordCommand, value)) return;
                _changePredefinedAdministrativeUserPasswordCommand = value;
                OnPropertyChanged(nameof(ChangePredefinedAdministrativeUserPasswordCommand));
            }
        }

        /// <summary>
        /// Ansicht-Modell für die Komponenten
        /// </summary>
        [Dependency]
        public ComponentsViewModel ComponentsViewModel
        {
            get
            {
                return _componentsViewModel;
            }
            // Unity calls this setter when it builds up the view model, so the injected value also
            // raises a notification.
            set
            {
                if (object.Equals(_componentsViewModel, value)) return;
                _componentsViewModel = value;
                OnPropertyChanged(nameof(ComponentsViewModel));
            }
        }

        /// <summary>
        /// Ansicht-Modell für die Konfiguration der Datenbankverbindung
        /// </summary>
        [Dependency]
        public ConfigureDatabaseConnectionViewModel ConfigureDatabaseConnectionViewModel
        {
            get
            {
                // The constructor does not touch this value, so nothing in InitCommands or
                // SetFlags can rely on it.
                return _configureDatabaseConnectionViewModel;
            }
            set
            {
                if (object.Equals(_configureDatabaseConnectionViewModel, value)) return;
                _configureDatabaseConnectionViewModel = value;
                OnPropertyChanged(nameof(ConfigureDatabaseConnectionViewModel));
            }
        }

        /// <summary>
        /// Wert der angibt, ob die Warnung angezeigt wird, wenn das Betriebssystem ein Desktop-Betriebssystem ist
        /// </summary>
        public bool IsShowingWarningForDesktopOperatingSystem
        {
            get
            {
                return _showWarningForDesktopOperatingSystem;
            }
            set
            {
                // This skips the notification when SetFlags writes the same value as the default;
                // for example, on a desktop OS the first assignment writes true over true and
                // changes nothing.
                if (_showWarningForDesktopOperatingSystem == value) return;
                _showWarningForDesktopOperatingSystem = value;
                OnPropertyChanged(nameof(IsShowingWarningForDesktopOperatingSystem));
            }
        }

        //----------------------------------------------------------------------------------------
        // implementation
        //----------------------------------------------------------------------------------------
        private void InitCommands()
        {
            // Resolved once, and this single instance is handed to all four commands that take a
            // configuration, so they all work on the same object.
            FullConfiguration fullConfiguration = UnityConfig.Resolve<FullConfiguration>();
            OpenInfoWindowCommand = new OpenInfoWindowCommand();
            OpenLogFilesDirectoryCommand = new OpenLogFilesDirectoryCommand();
            // Takes no configuration; it resolves its own view model from the container each time
            // it runs.
            ChangeTimemasterInstallationCommand = new ChangeTimemasterInstallationCommand();
            ConfigurePlus6SyncCommand = new ConfigurePlus6SyncCommand(fullConfiguration);
            ConfigurePlus7SyncCommand = new ConfigurePlus7SyncCommand(fullConfiguration);
            SeeConfigurationFilesCommand = new SeeConfigurationFilesCommand(fullConfiguration);
            ZipLogFilesCommand = new ZipLogFilesCommand(fullConfiguration);
            // Needs no configuration either, because it only opens the password dialog.
            ChangePredefinedAdministrativeUserPasswordCommand = new ChangePredefinedAdministrativeUserPasswordCommand();
        }

        private void SetFlags()
        {
            WindowsSystemInformation windowsSystemInformation = WindowsSystemInformation.GetCurrent();
            // The warning is shown when IsDesktopOs is true and hidden otherwise.
            this.IsShowingWarningForDesktopOperatingSystem = windowsSystemInformation.IsDesktopOs;
        }
    }
}
