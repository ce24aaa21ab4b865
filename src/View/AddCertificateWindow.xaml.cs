using System.Windows;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.AddCertificate;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View
{
    public partial class AddCertificateWindow : Window
    {
        public AddCertificateWindow(AddCertificateViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;

            // A PasswordBox cannot be bound, so its text is handed on here.
            passwordBox.PasswordChanged += (sender, args) => viewModel.CertificatePasswordForImport = passwordBox.Password;
        }
    }
}
