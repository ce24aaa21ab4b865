/*
 * Opens the dialog for changing the password of the predefined administrative user as a modal
 * window on the UI thread, owned by the previous main window. After the dialog closes, that owner
 * is made the application's main window again. The command parameter is ignored.
 */
using System.Windows;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Main.Commands
{
    /// <summary>
    /// Befehl zum Ändern des Passworts des vordefinierten Administrationsbenutzers
    /// </summary>
    public class ChangePredefinedAdministrativeUserPasswordCommand : BaseCommand
    {
        /// <inheritdoc />
        public override void Execute(object parameter)
        {
            // Dispatcher.Invoke runs synchronously on the UI thread, so Execute returns only after
            // the dialog has been closed.
            System.Windows.Application.Current.Dispatcher.Invoke(
                () =>
                {
                    ChangePredefinedAdministrativeUserPasswordWindow changePredefinedAdministrativeUserPasswordWindow =
                        new ChangePredefinedAdministrativeUserPasswordWindow();
                    changePredefinedAdministrativeUserPasswordWindow.Owner = WindowUtils.GetPreviousMainWindow();
                    changePredefinedAdministrativeUserPasswordWindow.ShowDialog();
                    // Reassigned after ShowDialog returns, so MainWindow refers to the owner
                    // window once the dialog is gone.
                    Application.Current.MainWindow = changePredefinedAdministrativeUserPasswordWindow.Owner;
                });
        }
    }
}
