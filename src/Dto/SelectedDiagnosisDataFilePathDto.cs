/*
 * Holds a chosen directory for diagnosis data files and renders it as a labelled line of text.
 */
using System.IO;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Dto
{
    public class SelectedDiagnosisDataFilePathDto
    {
        public SelectedDiagnosisDataFilePathDto()
        {

        }

        public DirectoryInfo Path { get; set; }

        public override string ToString()
        {
            // An unset Path leaves just the label, because null concatenates as empty.
            return "Selected path for diagnosis data files: " + Path?.FullName;
        }
    }
}
