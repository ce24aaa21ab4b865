/*
 * Maps an IIS feature activation state to a status icon path. Enabled gets the ok icon and a
 * running read gets the refresh icon. A pending restart gets the info icon, and both Disabled and
 * a failed read get the close icon.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components.Converter
{
	public class IisFeaturesActivationStateTypeToImageSourceConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			CastUtils.CheckIsOfType<IisFeaturesActivationStateType>(value);

			switch ((IisFeaturesActivationStateType) value)
			{
				case IisFeaturesActivationStateType.Enabled:
					return @"\Resources\ok_24.png";

				case IisFeaturesActivationStateType.Disabled:
					return @"\Resources\close_b_24.png";

				case IisFeaturesActivationStateType.ReadingFeatureState:
					return @"\Resources\refresh_24.png";

				case IisFeaturesActivationStateType.CouldNotGetActivationState:
					return @"\Resources\close_b_24.png";

				case IisFeaturesActivationStateType.EnabledButRestartIsRequired:
					// This state gets its own info icon, although ComponentsViewModel treats it as
					// valid in the same way as Enabled.
					return @"\Resources\info_24.png";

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
