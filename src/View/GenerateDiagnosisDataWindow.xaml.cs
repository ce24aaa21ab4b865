/*
 * Sets up the diagnosis data window, binding it to a view model from the ZipLogFiles namespace.
 */
using System.Windows;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ZipLogFiles;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View
{
    public partial class GenerateDiagnosisDataWindow : Window
    {
        public GenerateDiagnosisDataWindow(GenerateDiagnosisDataViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
        }
    }
}
