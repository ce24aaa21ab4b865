using System.Windows;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.DeployTmWeb;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View
{
    public partial class DeployTmWebWindow : Window
    {
        public DeployTmWebWindow(DeployTmWebViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;

            // The sites and certificates are read when the window opens.
            Loaded += (sender, args) => viewModel.ReadIisConfigurationCommand.Execute(null);
        }
    }
}
