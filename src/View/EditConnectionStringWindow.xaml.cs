/*
 * Builds the connection string editor and sets the given view model as data context, against which
 * the window's bindings resolve.
 */
using System.Windows;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.EditConnectionString;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View
{
    public partial class EditConnectionStringWindow : Window
    {
        public EditConnectionStringWindow(EditConnectionStringViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
        }
    }
}
