/*
 * Maps a component availability state to its localized status text from the ComponentsView
 * resources for WPF bindings. Unlike the icon converter, it gives each failure kind its own
 * message.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components.Converter
{
	public class ComponentAvailabilityTypeToInformationStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Null or a value of any other type throws ArgumentException.
			if (!(value is ComponentAvailabilityType))
			{
				throw new ArgumentException("value is not " + typeof(ComponentAvailabilityType).Name);
			}

			// Discovering has its own text, which is shown while a check runs, because the backend
			// check sets Discovering before it queries.
			switch ((ComponentAvailabilityType) value)
			{
				case ComponentAvailabilityType.Available:
					return Properties.ComponentsView.ComponentAvailable;

				case ComponentAvailabilityType.Unavailable:
					return Properties.ComponentsView.ComponentUnavailable;

				case ComponentAvailabilityType.ReceiverAvailableButNotComponent:
					return Properties.ComponentsView.ComponentReceiverAvailableButNotComponent;

				case ComponentAvailabilityType.Unknown:
					return Properties.ComponentsView.ComponentUnknown;

				case ComponentAvailabilityType.Discovering:
					return Properties.ComponentsView.ComponentDiscovering;

				case ComponentAvailabilityType.ServerCannotStart:
					return Properties.ComponentsView.ComponentServerCannotStart;

				case ComponentAvailabilityType.Timeout:
					return Properties.ComponentsView.ComponentTimeout;

				case ComponentAvailabilityType.InvalidCertificate:
					return Properties.ComponentsView.InvalidCertificate;

				// Every enum value needs a case here; an unmapped value throws
				// NotImplementedException during binding.
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// The converter is one-way; ConvertBack always throws.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
