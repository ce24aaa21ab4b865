/*
 * A window built with its view model as data context, set after InitializeComponent.
 * WindowUtils.GetWindowViaDataContext can find this window by that view model.
 */
using System.Windows;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ShowServerCertificateValidationError;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View
{
    /// <summary>
    ///   Interaction logic for ShowServerCertificateValidationErrorWindow.xaml
    /// </summary>
    public partial class ShowServerCertificateValidationErrorWindow : Window
    {
        public ShowServerCertificateValidationErrorWindow(ShowServerCertificateValidationErrorViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
        }
    }
}
