/*
 * Shows the info window, whose bindings read from the view model passed in.
 */
using System.Windows;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Info;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View
{
    public partial class InfoWindow : Window
    {
        public InfoWindow(InfoViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
        }
    }
}
