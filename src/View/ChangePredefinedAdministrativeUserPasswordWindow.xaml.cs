/*
 * Lets the user change the predefined administrative user's password. The window creates its own
 * view model as DataContext before InitializeComponent, so the bindings resolve against it, and it
 * runs the view model's load command after layout.
 */
using System.Windows;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ChangePredefinedAdministrativeUserPassword;
using IXSALIA.TMWeb.Shared.Installation;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View
{
    public partial class ChangePredefinedAdministrativeUserPasswordWindow : Window
    {
        public ChangePredefinedAdministrativeUserPasswordWindow()
        {
            DataContext = new ChangePredefinedAdministrativeUserPasswordViewModel();

            InitializeComponent();

            // The state is loaded from the database once the window is shown.
            Loaded += (sender, args) => ((ChangePredefinedAdministrativeUserPasswordViewModel)DataContext).LoadConfigurationFromDatabaseCommand.Execute(null);
        }
    }
}
