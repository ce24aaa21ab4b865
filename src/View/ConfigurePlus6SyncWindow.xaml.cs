/*
 * Shows the Plus6 sync settings window, whose bindings resolve against the view model it is given.
 */
using System.Windows;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigurePlus6Sync;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View
{
    public partial class ConfigurePlus6SyncWindow : Window
    {
        public ConfigurePlus6SyncWindow(ConfigurePlus6SyncViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
        }
    }
}
