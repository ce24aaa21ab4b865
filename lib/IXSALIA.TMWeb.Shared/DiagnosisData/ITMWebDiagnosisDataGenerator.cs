using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.Shared.DiagnosisData.Model;

namespace IXSALIA.TMWeb.Shared.DiagnosisData
{
    public interface ITMWebDiagnosisDataGenerator
    {
        Task GenerateDiagnosisDataZipFileAsync(DiagnosisDataZipFileGenerationSettingsDto settings, CancellationToken cancellationToken);
    }
}
