/*
 * Maps an IIS feature activation state to its localized explanation text from the ComponentsView
 * resources, for a one-way WPF binding.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Properties;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components.Converter
{
	public class IisFeaturesActivationStateTypeToExplanationStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The type is validated through CastUtils before the cast below. CastUtils decides
			// what happens when the type does not match or the value is null.
			CastUtils.CheckIsOfType<IisFeaturesActivationStateType>(value);

			switch ((IisFeaturesActivationStateType) value)
			{
				case IisFeaturesActivationStateType.Enabled:
					return ComponentsView.InfoIisFeaturesAreActivated;

				case IisFeaturesActivationStateType.Disabled:
					return ComponentsView.InfoIisFeaturesAreDeactivated;

				// ReadingFeatureState is the initial state of ComponentsViewModel, so this text
				// appears before the first read completes.
				case IisFeaturesActivationStateType.ReadingFeatureState:
					return ComponentsView.InfoIisFeaturesAreCurrentlyRead;

				case IisFeaturesActivationStateType.CouldNotGetActivationState:
					return ComponentsView.InfoCouldNotGetActivationState;

				case IisFeaturesActivationStateType.EnabledButRestartIsRequired:
					return ComponentsView.InfoEnabledButRestartIsRequired;

				// A new activation state without a case here throws NotImplementedException.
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
