/*
 * Colours a site's state for display: Started maps to green and Stopped to red. Any other state
 * throws NotImplementedException, as does converting back, so bindings must be one-way.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.DeployTmWeb.Converter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;

    using IXSALIA.Library.Utils.Common;

    public class SiteStateTypeToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // CastUtils rejects a value that is not a SiteStateType before the switch is reached.
            CastUtils.CheckIsOfType<SiteStateType>(value);

            switch ((SiteStateType)value)
            {
                case SiteStateType.Started:
                    return Brushes.Green;
                case SiteStateType.Stopped:
                    return Brushes.Red;
                default:
                    throw new NotImplementedException();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
