/*
 * Code-behind that builds the window from its XAML, then makes the given view model the data
 * context that its bindings read from.
 */
using System.Windows;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.SeeConfigurationFiles;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View
{
    public partial class SeeConfigurationFilesWindow : Window
    {
        public SeeConfigurationFilesWindow(SeeConfigurationFilesViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
        }
    }
}
