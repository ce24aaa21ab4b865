/*
 * Shows the Plus7 sync settings window and sets the given view model as the source of its
 * bindings.
 */
using System.Windows;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigurePlus7Sync;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View
{
    public partial class ConfigurePlus7SyncWindow : Window
    {
        public ConfigurePlus7SyncWindow(ConfigurePlus7SyncViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
        }
    }
}
