/*
 * Lets the user pick the diagnosis data folder with a Windows Forms folder dialog and stores the
 * choice on GenerateDiagnosisDataViewModel.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ZipLogFiles.Commands {
    public class SelectZipLogFilePathCommand : BaseCommand {
        private readonly GenerateDiagnosisDataViewModel viewModel;

        public SelectZipLogFilePathCommand(GenerateDiagnosisDataViewModel viewModel) {
            this.viewModel = viewModel;
        }

        public override void Execute(object parameter) {
            using (var folderBrowserDialog = new FolderBrowserDialog {SelectedPath = viewModel.SelectedDiagnosisDataDirectory}) {
                // The dialog opens at the current directory; only OK replaces it, and cancelling
                // keeps the previous value.
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK) {
                    viewModel.SelectedDiagnosisDataDirectory = folderBrowserDialog.SelectedPath;
                }
            }
        }
    }
}
