using System.Windows;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Main;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View
{
    public partial class MainWindow : Window
    {
        public MainWindow(MainViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;

            // The database area reads the server's state once the window is shown.
            Loaded += (sender, args) => viewModel.ConfigureDatabaseConnectionViewModel.ImportSqlServerInformationBasedFullConfigurationCommand.Execute(null);
        }
    }
}
