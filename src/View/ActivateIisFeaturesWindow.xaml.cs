using System.Windows;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ActivateIisFeatures;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View
{
    public partial class ActivateIisFeaturesWindow : Window
    {
        public ActivateIisFeaturesWindow(ActivateIisFeaturesViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;

            // The user confirmed before the window opened, so the activation starts at once; the
            // window stays open until the command allows closing.
            Loaded += (sender, args) => viewModel.ActivateIisFeaturesCommand.Execute(null);
            Closing += (sender, args) => args.Cancel = !viewModel.IsClosingAllowed;
        }
    }
}
