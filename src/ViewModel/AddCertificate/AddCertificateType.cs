/*
 * Two ways a certificate can be added: generated or imported.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.AddCertificate
{
    public enum AddCertificateType
    {
        Generate,
        Import
    }
}
