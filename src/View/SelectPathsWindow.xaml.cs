/*
 * Code-behind that loads the XAML layout first, then sets the passed view model as the data
 * context for its bindings.
 */
using System.Windows;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.SelectPaths;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View
{
    public partial class SelectPathsWindow : Window
    {
        public SelectPathsWindow(SelectPathsViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
        }
    }
}
