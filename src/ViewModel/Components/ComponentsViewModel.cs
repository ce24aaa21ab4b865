/*
 * Holds the state of the components view: one frontend entry and one backend entry, the IIS
 * feature activation state, and the commands that check, edit and repair them. The constructor
 * that takes a configuration builds the two entries, creates every command with a reference back
 * to this view model, and then starts the availability checks and the read of the IIS feature
 * state. The commands write their results into the entries and into IisFeaturesActivationState.
 * IsConfigurationValid combines both into one flag, which is re-raised when the activation state
 * changes or when CheckConfigurationValidity is called.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.DeployTmWeb.Commands;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components
{
	public class ComponentsViewModel : BaseViewModel
	{
		/// <summary>
		/// Passed on to the entries and to the availability checks. It stays null when the
		/// parameterless constructor is used.
		/// </summary>
		private readonly FullConfiguration fullConfiguration;

		public ObservableCollection<ComponentEntryViewModel> ComponentEntries { get; } =
			new ObservableCollection<ComponentEntryViewModel>();

		private CheckAvailabilityOfAllComponentsCommand checkAvailabilityOfAllComponentsCommand;

		private CheckFrontendAvailabilityCommand checkFrontendAvailabilityCommand;

		private CheckBackendAvailabilityCommand checkBackendAvailabilityCommand;

		private OpenIisManagerCommand openIisManagerCommand;

		private ActivateIisFeaturesCommand activateIisFeaturesCommand;

		private GetIisFeatureConfigurationCommand getIisFeatureConfigurationCommand;

		private OpenDeployTmWebWindowCommand openDeployTmWebWindowCommand;

		private ShowInformationDialogCommand showInformationDialogCommand;

		private ComponentEntryViewModel selectedComponentEntry;

		private ExecutorCommand componentListItemDoubleClickCommand;

		private ExecutorCommand componentListItemClickCommand;

		/// <summary>
		/// Starts as ReadingFeatureState, which IsConfigurationValid accepts, so the configuration
		/// does not count as invalid before the first read finishes.
		/// </summary>
		private IisFeaturesActivationStateType iisFeaturesActivationState = IisFeaturesActivationStateType.ReadingFeatureState;

		/// <summary>
		/// Leaves the entries empty and the commands null. On such an instance,
		/// FrontendComponentEntry and BackendComponentEntry throw, because Single finds no match.
		/// </summary>
		public ComponentsViewModel() { }

		public ComponentsViewModel(FullConfiguration fullConfiguration)
		{
			this.fullConfiguration = fullConfiguration;

			// The entries must exist before the commands run, because the availability checks
			// write into BackendComponentEntry. The commands must exist before they are executed
			// on the lines below.
			InitComponentEntries();
			InitCommands();

			CheckAvailabilityOfAllComponentsCommand.Execute(null);
			GetIisFeatureActivationCommand.Execute(null);
		}

		public CheckAvailabilityOfAllComponentsCommand CheckAvailabilityOfAllComponentsCommand
		{
			get => checkAvailabilityOfAllComponentsCommand;
			set
			{
				// Every command property follows this pattern: assigning the instance it already
				// holds raises no change notification.
				if (Equals(checkAvailabilityOfAllComponentsCommand, value))
				{
					return;
				}

				checkAvailabilityOfAllComponentsCommand = value;
				OnPropertyChanged(nameof(CheckAvailabilityOfAllComponentsCommand));
			}
		}

		public CheckFrontendAvailabilityCommand CheckFrontendAvailabilityCommand
		{
			get => checkFrontendAvailabilityCommand;
			set
			{
				if (Equals(checkFrontendAvailabilityCommand, value))
				{
					return;
				}

				checkFrontendAvailabilityCommand = value;
				OnPropertyChanged(nameof(CheckFrontendAvailabilityCommand));
			}
		}

		public CheckBackendAvailabilityCommand CheckBackendAvailabilityCommand
		{
			get => checkBackendAvailabilityCommand;
			set
			{
				if (Equals(checkBackendAvailabilityCommand, value))
				{
					return;
				}

				checkBackendAvailabilityCommand = value;
				OnPropertyChanged(nameof(CheckBackendAvailabilityCommand));
			}
		}

		public OpenIisManagerCommand OpenIisManagerCommand
		{
			get => openIisManagerCommand;
			set
			{
				if (Equals(openIisManagerCommand, value))
				{
					return;
				}

				openIisManagerCommand = value;
				OnPropertyChanged(nameof(OpenIisManagerCommand));
			}
		}

		public ActivateIisFeaturesCommand ActivateIisFeaturesCommand
		{
			get => activateIisFeaturesCommand;
			set
			{
				if (Equals(activateIisFeaturesCommand, value))
				{
					return;
				}

				activateIisFeaturesCommand = value;
				OnPropertyChanged(nameof(ActivateIisFeaturesCommand));
			}
		}

		public GetIisFeatureConfigurationCommand GetIisFeatureActivationCommand
		{
			get => getIisFeatureConfigurationCommand;
			set
			{
				if (Equals(getIisFeatureConfigurationCommand, value))
				{
					return;
				}

				getIisFeatureConfigurationCommand = value;
				OnPropertyChanged(nameof(GetIisFeatureActivationCommand));
			}
		}

		public OpenDeployTmWebWindowCommand OpenDeployTmWebWindowCommand
		{
			get => openDeployTmWebWindowCommand;
			set
			{
				if (Equals(openDeployTmWebWindowCommand, value))
				{
					return;
				}

				openDeployTmWebWindowCommand = value;
				OnPropertyChanged(nameof(OpenDeployTmWebWindowCommand));
			}
		}

		public ShowInformationDialogCommand ShowInformationDialogCommand
		{
			get => showInformationDialogCommand;
			set
			{
				if (Equals(showInformationDialogCommand, value))
				{
					return;
				}

				showInformationDialogCommand = value;
				OnPropertyChanged(nameof(ShowInformationDialogCommand));
			}
		}

		/// <summary>
		/// Single throws unless exactly one entry has the type, so InitComponentEntries must keep
		/// one entry per type.
		/// </summary>
		public ComponentEntryViewModel FrontendComponentEntry =>
			ComponentEntries.Single(componentEntry => componentEntry.Type == ComponentType.Frontend);

		public ComponentEntryViewModel BackendComponentEntry =>
			ComponentEntries.Single(componentEntry => componentEntry.Type == ComponentType.Backend);

		public IisFeaturesActivationStateType IisFeaturesActivationState
		{
			get => iisFeaturesActivationState;
			set
			{
				if (iisFeaturesActivationState == value)
				{
					return;
				}

				iisFeaturesActivationState = value;
				// IsConfigurationValid is raised here and again through CheckConfigurationValidity
				// below, so listeners receive it twice for each change.
				OnPropertyChanged(nameof(IsConfigurationValid));
				OnPropertyChanged(nameof(IisFeaturesActivationState));
				CheckConfigurationValidity();
			}
		}

		/// <summary>
		/// The configuration is valid only while every entry is Available or still Discovering, and
		/// the IIS state is Enabled, EnabledButRestartIsRequired or still ReadingFeatureState.
		/// Example: a backend in Timeout with IIS Enabled gives false, while both entries
		/// Discovering with ReadingFeatureState gives true.
		/// </summary>
		public bool IsConfigurationValid
		{
			get
			{
				bool allComponentsAvailable =
					ComponentEntries.All(component => component.Availability == ComponentAvailabilityType.Available
						|| component.Availability == ComponentAvailabilityType.Discovering);

				bool iisComponentsPresent = IisFeaturesActivationState == IisFeaturesActivationStateType.Enabled
					|| IisFeaturesActivationState == IisFeaturesActivationStateType.ReadingFeatureState
					|| IisFeaturesActivationState == IisFeaturesActivationStateType.EnabledButRestartIsRequired;

				return allComponentsAvailable && iisComponentsPresent;
			}
		}

		internal void InitComponentEntries()
		{
			// Clearing first keeps exactly one entry per type if this method is called again,
			// which the Single lookups depend on.
			ComponentEntries.Clear();

			ComponentEntries.Add(new ComponentEntryViewModel(this, ComponentType.Frontend, fullConfiguration));
			ComponentEntries.Add(new ComponentEntryViewModel(this, ComponentType.Backend, fullConfiguration));
		}

		public ComponentEntryViewModel SelectedComponentEntry
		{
			get => selectedComponentEntry;
			set
			{
				if (Equals(selectedComponentEntry, value))
				{
					return;
				}

				selectedComponentEntry = value;
				OnPropertyChanged(nameof(SelectedComponentEntry));
			}
		}

		/// <summary>
		/// Has no effect other than asking bindings to re-evaluate IsConfigurationValid.
		/// </summary>
		public void CheckConfigurationValidity()
		{
			OnPropertyChanged(nameof(IsConfigurationValid));
		}

		public ExecutorCommand ComponentListItemDoubleClickCommand
		{
			get => componentListItemDoubleClickCommand;
			private set
			{
				if (Equals(componentListItemDoubleClickCommand, value))
				{
					return;
				}

				componentListItemDoubleClickCommand = value;
				OnPropertyChanged(nameof(ComponentListItemDoubleClickCommand));
			}
		}

		public ExecutorCommand ComponentListItemClickCommand
		{
			get => componentListItemClickCommand;
			private set
			{
				if (Equals(componentListItemClickCommand, value))
				{
					return;
				}

				componentListItemClickCommand = value;
				OnPropertyChanged(nameof(ComponentListItemClickCommand));
			}
		}

		private void InitCommands()
		{
			CheckAvailabilityOfAllComponentsCommand = new CheckAvailabilityOfAllComponentsCommand(this);
			CheckFrontendAvailabilityCommand = new CheckFrontendAvailabilityCommand(this, fullConfiguration);
			CheckBackendAvailabilityCommand = new CheckBackendAvailabilityCommand(this, fullConfiguration);
			OpenIisManagerCommand = new OpenIisManagerCommand();
			ActivateIisFeaturesCommand = new ActivateIisFeaturesCommand(this);
			GetIisFeatureActivationCommand = new GetIisFeatureConfigurationCommand(this);
			OpenDeployTmWebWindowCommand = new OpenDeployTmWebWindowCommand(this);
			ShowInformationDialogCommand = new ShowInformationDialogCommand();

			// A double-click opens the URL editor of the selected entry and then clears the
			// selection. With nothing selected it does nothing.
			ComponentListItemDoubleClickCommand = new ExecutorCommand(() =>
			{
				if (SelectedComponentEntry == null)
				{
					return;
				}

				SelectedComponentEntry.EditComponentUrlCommand.Execute(null);
				SelectedComponentEntry = null;
				// The setter already raises this notification when the value changes. This extra
				// call raises it even when the selection was already null.
				OnPropertyChanged(nameof(SelectedComponentEntry));
			});

			ComponentListItemClickCommand = new ExecutorCommand(() =>
			{
				// A single click only clears the selection and opens nothing.
				SelectedComponentEntry = null;
				OnPropertyChanged(nameof(SelectedComponentEntry));
			});
		}
	}
}
