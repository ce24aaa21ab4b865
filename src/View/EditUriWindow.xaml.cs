/*
 * Opens the URL editor with the given view model as data context for its bindings.
 */
using System.Windows;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.EditUri;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View
{
    public partial class EditUriWindow : Window
    {
        public EditUriWindow(EditUrlViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
        }
    }
}
