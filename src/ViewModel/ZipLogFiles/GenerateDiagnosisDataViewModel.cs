/*
 * Holds the state of the diagnosis data dialog: the target directory, switches for what to
 * include, a date filter and a running flag, together with the commands the dialog binds to. The
 * constructor that takes a FullConfiguration builds the commands, passing itself to those that
 * work with this state. It then loads the last saved target directory, or falls back to a default
 * folder under the common application data directory and tries to create it.
 * SaveSelectedLogFileZipPath writes the current directory back to the configuration provider. The
 * parameterless constructor does none of this, so the commands and the directory stay null.
 */
using System;
using System.IO;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Configuration;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ZipLogFiles.Commands;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ZipLogFiles
{
    /// <summary>
    /// Ansicht-Modell, um die Diagnosedaten zu generieren
    /// </summary>
    public class GenerateDiagnosisDataViewModel : BaseViewModel
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<GenerateDiagnosisDataViewModel>();
        /// <summary>
        /// Readonly and set only by the second constructor; the parameterless constructor leaves it
        /// null.
        /// </summary>
        private readonly FullConfiguration fullConfiguration;

        private CloseWindowCommand _closeWindowCommand;

        private OpenFileInWindowsExplorerCommand _openFileInWindowsExplorerCommand;

        private OpenDirectoryInWindowsExplorerCommand _openDirectoryInWindowsExplorerCommand;

        private SelectZipLogFilePathCommand _selectZipLogFilePathCommand;

        /// <summary>
        /// Created with both this view model and the shared configuration.
        /// </summary>
        private GenerateDiagnosisDataCommand _zipLogFilesCommand;

        private ShowInformationDialogCommand _showInformationDialogCommand;

        /// <summary>
        /// Null with the parameterless constructor; the other constructor always sets it to a full
        /// path, even when the default folder could not be created.
        /// </summary>
        private string _selectedDiagnosisDataDirectory;

        /// <summary>
        /// This switch and the two below all start as true, so by default the result is opened in
        /// Explorer and includes both the system information and the database sample.
        /// </summary>
        private bool _isOpeningNewDiagnosisDataFileInWindowsExplorer = true;

        private bool _isGeneratingSystemInformation = true;

        private bool _isGeneratingDatabaseSample = true;

        /// <summary>
        /// Starts as null; no default date range is set in this class.
        /// </summary>
        private IDateFrame _dateFilter;

        /// <summary>
        /// Starts as false; nothing in this class changes it after construction.
        /// </summary>
        private bool _isGenerationRunning = false;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="GenerateDiagnosisDataViewModel"/> Klasse.
        /// </summary>
        public GenerateDiagnosisDataViewModel()
        {
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="GenerateDiagnosisDataViewModel"/> Klasse.
        /// </summary>
        public GenerateDiagnosisDataViewModel(FullConfiguration fullConfiguration)
        {
            // Stored before InitCommands runs, because GenerateDiagnosisDataCommand is created
            // with this field.
            this.fullConfiguration = fullConfiguration;
            InitCommands();
            // Runs after the commands exist, so the dialog opens with either the directory used
            // last time or the default folder already filled in.
            ImportSelectedLogFileZipPath();
        }

        /// <summary>
        /// Befehl, um das Fenster zu schließen
        /// </summary>
        public CloseWindowCommand CloseWindowCommand
        {
            get
            {
                return _closeWindowCommand;
            }
            set
            {
                if (object.Equals(_closeWindowCommand, value)) return;
                _closeWindowCommand = value;
                OnPropertyChanged(nameof(CloseWindowCommand));
            }
        }

        /// <summary>
        /// Befehl, um den Explorer zu öffnen
        /// </summary>
        public OpenFileInWindowsExplorerCommand OpenFileInWindowsExplorerCommand
        {
            get
            {
                return _openFileInWindowsExplorerCommand;
            }
            set
            {
                if (object.Equals(_openFileInWindowsExplorerCommand, value)) return;
                _openFileInWindowsExplorerCommand = value;
                OnPropertyChanged(nameof(OpenFileInWindowsExplorerCommand));
            }
        }

        /// <summary>
        /// Befehl, um den Ordner zu öffnen, der die Diagnosedaten enthält
        /// </summary>
        public OpenDirectoryInWindowsExplorerCommand OpenDirectoryInWindowsExplorerCommand
        {
            get
            {
                return _openDirectoryInWindowsExplorerCommand;
            }
            set
            {
                if (object.Equals(_openDirectoryInWindowsExplorerCommand, value)) return;
                _openDirectoryInWindowsExplorerCommand = value;
                OnPropertyChanged(nameof(OpenDirectoryInWindowsExplorerCommand));
            }
        }

        /// <summary>
        /// Befehl, um einen Ort für die ZIP-Datei auszuwählen
        /// </summary>
        public SelectZipLogFilePathCommand SelectZipLogFilePathCommand
        {
            get
            {
                return _selectZipLogFilePathCommand;
            }
            set
            {
                if (object.Equals(_selectZipLogFilePathCommand, value)) return;
                _selectZipLogFilePathCommand = value;
                OnPropertyChanged(nameof(SelectZipLogFilePathCommand));
            }
        }

        /// <summary>
        /// Befehl, um die Diagnosedaten zu generieren
        /// </summary>
        public GenerateDiagnosisDataCommand ZipLogFilesCommand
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
        /// Befehl, der den Dialog für Informationen öffnet
        /// </summary>
        public ShowInformationDialogCommand ShowInformationDialogCommand
        {
            get
            {
                return _showInformationDialogCommand;
            }
            set
            {
                if (object.Equals(_showInformationDialogCommand, value)) return;
                _showInformationDialogCommand = value;
                OnPropertyChanged(nameof(ShowInformationDialogCommand));
            }
        }

        /// <summary>
        /// Verzeichnis, in dem die generierten Diagnosedaten liegen sollen
        /// </summary>
        public string SelectedDiagnosisDataDirectory
        {
            get
            {
                return _selectedDiagnosisDataDirectory;
            }
            set
            {
                // string.Equals is ordinal and case-sensitive, so C:\Diag and c:\diag count as
                // different values and raise a notification.
                if (string.Equals(_selectedDiagnosisDataDirectory, value)) return;
                _selectedDiagnosisDataDirectory = value;
                OnPropertyChanged(nameof(SelectedDiagnosisDataDirectory));
            }
        }

        /// <summary>
        /// Wert, der angibt, ob die generierten Diagnosedaten im Explorer geöffnet werden sollen
        /// </summary>
        public bool IsOpeningNewDiagnosisDataFileInWindowsExplorer
        {
            get
            {
                return _isOpeningNewDiagnosisDataFileInWindowsExplorer;
            }
            set
            {
                if (_isOpeningNewDiagnosisDataFileInWindowsExplorer == value) return;
                _isOpeningNewDiagnosisDataFileInWindowsExplorer = value;
                OnPropertyChanged(nameof(IsOpeningNewDiagnosisDataFileInWindowsExplorer));
            }
        }

        /// <summary>
        /// Wert, der angibt, ob die Systeminformation generiert werden sollen
        /// </summary>
        public bool IsGeneratingSystemInformation
        {
            get
            {
                return _isGeneratingSystemInformation;
            }
            set
            {
                if (_isGeneratingSystemInformation == value) return;
                _isGeneratingSystemInformation = value;
                OnPropertyChanged(nameof(IsGeneratingSystemInformation));
            }
        }

        /// <summary>
        /// Wert, der angibt, ob die Datenbankstatistik und ein Datenbank-Sample generiert werden sollen
        /// </summary>
        public bool IsGeneratingDatabaseSample
        {
            get
            {
                return _isGeneratingDatabaseSample;
            }
            set
            {
                if (_isGeneratingDatabaseSample == value) return;
                _isGeneratingDatabaseSample = value;
                OnPropertyChanged(nameof(IsGeneratingDatabaseSample));
            }
        }

        /// <summary>
        /// Datumsfilter
        /// </summary>
        public IDateFrame DateFilter
        {
            get
            {
                return _dateFilter;
            }
            set
            {
                // object.Equals is used, so an IDateFrame type that overrides Equals can suppress
                // the notification when a distinct but equal range is assigned.
                if (object.Equals(_dateFilter, value)) return;
                _dateFilter = value;
                OnPropertyChanged(nameof(DateFilter));
            }
        }

        /// <summary>
        /// Wert, ob die Generierung noch läuft
        /// </summary>
        public bool IsGenerationRunning
        {
            get
            {
                return _isGenerationRunning;
            }
            set
            {
                if (_isGenerationRunning == value) return;
                _isGenerationRunning = value;
                OnPropertyChanged(nameof(IsGenerationRunning));
            }
        }

        //----------------------------------------------------------------------------------------
        // implementation
        //----------------------------------------------------------------------------------------
        private static string GetDefaultLogFileZipPath()
        {
            // With CommonApplicationData at C:\ProgramData, this returns
            // C:\ProgramData\Timemaster\Timemaster WEB\Configuration Tool\Diagnosis.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Timemaster", "Timemaster WEB", "Configuration Tool", "Diagnosis");
        }

        private void InitCommands()
        {
            // Commands that receive this instance hold a reference to it, so they see later
            // property changes and not a snapshot.
            CloseWindowCommand = new CloseWindowCommand(this);
            // The Explorer commands and the information dialog command are created without any
            // state from this view model.
            OpenFileInWindowsExplorerCommand = new OpenFileInWindowsExplorerCommand();
            OpenDirectoryInWindowsExplorerCommand = new OpenDirectoryInWindowsExplorerCommand();
            SelectZipLogFilePathCommand = new SelectZipLogFilePathCommand(this);
            ZipLogFilesCommand = new GenerateDiagnosisDataCommand(this, fullConfiguration);
            ShowInformationDialogCommand = new ShowInformationDialogCommand();
        }

        private void ImportSelectedLogFileZipPath()
        {
            // The default path set below is stored only on this object; this method never writes
            // it back through ConfigurationProvider.
            var selectedLogFileZipPath = ConfigurationProvider.SelectedLogFileZipPath;
            // Only a missing saved path falls back to the default; a saved path whose directory no
            // longer exists is used as it is and is not created.
            if (selectedLogFileZipPath.Path == null)
            {
                selectedLogFileZipPath.Path = new DirectoryInfo(GetDefaultLogFileZipPath());
                if (!selectedLogFileZipPath.Path.Exists)
                {
                    try
                    {
                        selectedLogFileZipPath.Path.Create();
                        logger.Info($"created default directory for zip file logs: {selectedLogFileZipPath.Path.FullName}");
                    }
                    catch (Exception ex)
                    {
                        // A failed creation is only logged, and the default path is still placed
                        // in SelectedDiagnosisDataDirectory below.
                        logger.Warn($"could not create default directory for zip file logs: {selectedLogFileZipPath.Path.FullName}", ex);
                    }
                }
            }
            // FullName is always absolute, so a relative saved path is shown resolved against the
            // current directory.
            SelectedDiagnosisDataDirectory = selectedLogFileZipPath.Path?.FullName;
        }

        /// <summary>
        /// Speichert den zuletzt verwendeten Diagnosedaten-Pfad
        /// </summary>
        public void SaveSelectedLogFileZipPath()
        {
            DirectoryInfo pathOfSelectedDiagnosisDataPath;
            try
            {
                // The DirectoryInfo constructor throws for null, empty or malformed text, for
                // example when the user has cleared the field; in that case the previously saved
                // path is kept.
                pathOfSelectedDiagnosisDataPath = new DirectoryInfo(this.SelectedDiagnosisDataDirectory);
            }
            catch
            {
                //Do not save invalid path
                return;
            }

            // A new DTO replaces the stored one, and the directory is not checked for existence,
            // so a well-formed path to a missing folder is saved as well.
            ConfigurationProvider.SelectedLogFileZipPath = new Dto.SelectedDiagnosisDataFilePathDto
            {
                Path = pathOfSelectedDiagnosisDataPath
            };
        }
    }
}
