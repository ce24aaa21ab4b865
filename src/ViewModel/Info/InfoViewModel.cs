/*
 * Backs the info window with a command that closes it and a static Version string. Version is read
 * from the metadata of the assembly that holds this code. The close command is created once in the
 * constructor and is given this view model.
 */
using System.Reflection;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Info
{
    /// <summary>
    /// Info Ansicht-Modell
    /// </summary>
    public class InfoViewModel : BaseViewModel
    {
        /// <summary>
        /// Assigned once by InitCommands during construction, through the property so that the
        /// change notification fires.
        /// </summary>
        private CloseWindowCommand _closeWindowCommand;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="InfoViewModel"/> Klasse.
        /// </summary>
        public InfoViewModel()
        {
            InitCommands();
        }

        /// <summary>
        /// Befehl um das Fenster zu schließen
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
        /// Gibt die Version zurück
        /// </summary>
        public static string Version
        {
            get
            {
                // Read again on every access; as a static property it raises no change
                // notification, which does not matter because the assembly version cannot change
                // while the program runs.
                return GetCurrentVersion();
            }
        }

        private void InitCommands()
        {
            CloseWindowCommand = new CloseWindowCommand(this);
        }

        private static string GetCurrentVersion()
        {
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            return version.ToString();
        }
    }
}
