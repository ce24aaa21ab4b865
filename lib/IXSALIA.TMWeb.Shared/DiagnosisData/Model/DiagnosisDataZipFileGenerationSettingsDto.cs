using System.IO;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;

namespace IXSALIA.TMWeb.Shared.DiagnosisData.Model
{
    public class DiagnosisDataZipFileGenerationSettingsDto
    {
        public FileInfo ZipFilePath { get; set; }

        public bool IsAddingDatabaseSample { get; set; }

        public bool IsAddingSystemInformation { get; set; }

        /// <summary>
        /// The backend writes its HTTP response logs into its Logs folder.
        /// </summary>
        public bool IsAddingHttpResponseLogs { get; set; }

        /// <summary>
        /// Null adds log files of any time.
        /// </summary>
        public IDateFrame DateFilter { get; set; }

        public string SqlConnectionStringForBackendDatabase { get; set; }

        public DirectoryInfo BackendPath { get; set; }

        public DirectoryInfo TimemasterWebInstallationPath { get; set; }
    }
}
