/*
 * Shows a Windows Forms open-file dialog limited to .pfx files and, when the user confirms, writes
 * the chosen path into CertificateFileNameForImport, whose setter also raises the "Item"
 * notification.
 */
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using Forms = System.Windows.Forms;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.AddCertificate.Commands;

public class SelectCertificateFileNameCommand : BaseCommand
{
    private readonly AddCertificateViewModel addCertificateViewModel;

    public SelectCertificateFileNameCommand(AddCertificateViewModel addCertificateViewModel)
    {
        this.addCertificateViewModel = addCertificateViewModel;
    }

    public override void Execute(object parameter)
    {
        using (var dialog = new Forms.OpenFileDialog())
        {
            dialog.Filter = "Zertifikatdatei (*.pfx)|*.pfx";
            var selectedDialogResult = dialog.ShowDialog();

            // Cancel or closing the dialog leaves the previously selected path unchanged.
            if (selectedDialogResult != Forms.DialogResult.OK) return;

            var filePath = dialog.FileName;
            addCertificateViewModel.CertificateFileNameForImport = filePath;
        }
    }
}
