/*
 * Turns a bool that says whether diagnosis data generation is running into the caption of the
 * start button: the wait text while it runs, and the start text otherwise. Converting back is not
 * supported, so the binding can only work one way.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.GenerateDiagnosisData.Converter
{
    /// <summary>
    /// Konvertiert den Text des Buttons, um die Diagnosedaten zu generieren
    /// </summary>
    public class StartDiagnosisDataGenerationButtonTextConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            CastUtils.CheckIsOfType<bool>(value);
            bool isGenerationRunning = (bool) value;

            // The culture argument is not used, and both captions are taken as they are from the
            // GenerateDiagnosisDataView resources.
            return isGenerationRunning
                ? GenerateDiagnosisDataView.PleaseWait
                : GenerateDiagnosisDataView.StartDiagnosisDataGeneration;
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
