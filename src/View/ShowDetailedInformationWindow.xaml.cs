/*
 * Code-behind that loads the XAML layout and binds it to a ShowDetailedErrorViewModel by making
 * that view model its data context.
 */
using System.Windows;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ShowDetailedInformation;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View
{
    public partial class ShowDetailedInformationWindow : Window
    {
        public ShowDetailedInformationWindow(ShowDetailedErrorViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
        }
    }
}
