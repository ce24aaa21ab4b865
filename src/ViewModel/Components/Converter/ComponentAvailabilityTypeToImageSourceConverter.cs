/*
 * Maps a component availability state to the path of a status icon for WPF bindings. Available
 * gets the ok icon, Discovering the refresh icon and Unknown the help icon, while every failure
 * kind shares the same close icon.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components.Converter
{
	public class ComponentAvailabilityTypeToImageSourceConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A value that is not a ComponentAvailabilityType, null included, throws
			// ArgumentException instead of falling back to an icon.
			if (!(value is ComponentAvailabilityType))
			{
				throw new ArgumentException("value is not " + typeof(ComponentAvailabilityType).Name);
			}

			switch ((ComponentAvailabilityType) value)
			{
				case ComponentAvailabilityType.Available:
					return @"\Resources\ok_24.png";

				case ComponentAvailabilityType.Unavailable:
					return @"\Resources\close_b_24.png";

				case ComponentAvailabilityType.ReceiverAvailableButNotComponent:
					return @"\Resources\close_b_24.png";

				case ComponentAvailabilityType.Discovering:
					return @"\Resources\refresh_24.png";

				case ComponentAvailabilityType.Unknown:
					return @"\Resources\help_24.png";

				case ComponentAvailabilityType.ServerCannotStart:
					return @"\Resources\close_b_24.png";

				case ComponentAvailabilityType.Timeout:
					return @"\Resources\close_b_24.png";

				case ComponentAvailabilityType.InvalidCertificate:
					return @"\Resources\close_b_24.png";

				// An availability kind without a case here throws NotImplementedException when it
				// is displayed.
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// The converter works one way only; converting back throws.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
