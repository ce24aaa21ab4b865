/*
 * Holds the display state of one web component entry, frontend or backend: its address,
 * availability, availability details and latest server certificate validation result, plus the
 * commands bound to the entry. The constructor takes the owning ComponentsViewModel, the component
 * type and the shared FullConfiguration. It builds the commands and then copies the matching URI
 * out of the configuration. Every settable property raises a change notification only when its
 * value really changes, and a change in Availability also asks the owning ComponentsViewModel to
 * re-check configuration validity.
 */
using System;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ConfigureDatabaseConnection;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Availability.ServerCertificateValidation;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.View;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.Components;

public class ComponentEntryViewModel : BaseViewModel
{
    /// <summary>
    /// Owner of this entry; it must be assigned before Availability changes, because the
    /// Availability setter calls back into it.
    /// </summary>
    public ComponentsViewModel ComponentsViewModel { get; }

    /// <summary>
    /// Shared configuration read by ImportFullConfiguration; calling that method again picks up a
    /// URI changed there since construction.
    /// </summary>
    private readonly FullConfiguration fullConfiguration;

    #region Command

    private OpenUriCommand openUriCommand;

    public OpenUriCommand OpenUriCommand
    {
        get { return openUriCommand; }
        set
        {
            if (Equals(openUriCommand, value)) return;

            openUriCommand = value;

            OnPropertyChanged(nameof(OpenUriCommand));
        }
    }

    private EditComponentUrlCommand editComponentUrlCommand;

    public EditComponentUrlCommand EditComponentUrlCommand
    {
        get { return editComponentUrlCommand; }
        set
        {
            if (Equals(editComponentUrlCommand, value)) return;

            editComponentUrlCommand = value;

            OnPropertyChanged(nameof(EditComponentUrlCommand));
        }
    }

    private ShowDetailedErrorCommand showDetailedErrorCommand;

    public ShowDetailedErrorCommand ShowDetailedErrorCommand
    {
        get { return showDetailedErrorCommand; }
        set
        {
            if (Equals(showDetailedErrorCommand, value)) return;

            showDetailedErrorCommand = value;

            OnPropertyChanged(nameof(ShowDetailedErrorCommand));
        }
    }

    private ShowServerCertificateValidationErrorCommand showServerCertificateValidationErrorCommand;

    public ShowServerCertificateValidationErrorCommand ShowServerCertificateValidationErrorCommand
    {
        get { return showServerCertificateValidationErrorCommand; }
        set
        {
            if (Equals(showServerCertificateValidationErrorCommand, value)) return;

            showServerCertificateValidationErrorCommand = value;

            OnPropertyChanged(nameof(ShowServerCertificateValidationErrorCommand));
        }
    }

    #endregion

    #region Data

    /// <summary>
    /// Starts as Unknown, so an entry reads as unchecked until some value is assigned.
    /// </summary>
    private ComponentAvailabilityType availability = ComponentAvailabilityType.Unknown;

    public ComponentAvailabilityType Availability
    {
        get { return availability; }
        set
        {
            if (availability == value)
            {
                return;
            }

            availability = value;

            OnPropertyChanged(nameof(Availability));

            // Runs only after a real change and after the notification, so the owner re-evaluates
            // with the new value already stored; setting the same value twice triggers neither.
            ComponentsViewModel.CheckConfigurationValidity();
        }
    }

    private ComponentType type;

    public ComponentType Type
    {
        get { return type; }
        // The setter is private, so only this class can change the type; it decides which URI
        // ImportFullConfiguration reads.
        private set
        {
            if (type == value) return;

            type = value;

            OnPropertyChanged(nameof(Type));
        }
    }

    private string availabilityDetails = string.Empty;

    public string AvailabilityDetails
    {
        get { return availabilityDetails; }
        set
        {
            // Ordinal comparison, so a change in letter case alone, such as "Timeout" to
            // "timeout", counts as a change and is announced.
            if (string.Equals(availabilityDetails, value, StringComparison.Ordinal)) return;

            availabilityDetails = value;

            OnPropertyChanged(nameof(AvailabilityDetails));
        }
    }

    private Uri uri;

    public Uri Uri
    {
        get { return uri; }
        set
        {
            // Uri's == operator compares addresses by value, so assigning an equal but separate
            // Uri instance raises no notification.
            if (uri == value) return;

            uri = value;

            OnPropertyChanged(nameof(Uri));
        }
    }

    private ServerCertificateValidationResultDto latestServerCertificateValidationResult;

    public ServerCertificateValidationResultDto LatestServerCertificateValidationResult
    {
        get { return latestServerCertificateValidationResult; }
        set
        {
            if (Equals(latestServerCertificateValidationResult, value)) return;

            latestServerCertificateValidationResult = value;

            OnPropertyChanged(nameof(LatestServerCertificateValidationResult));
        }
    }

    #endregion

    public ComponentEntryViewModel(ComponentsViewModel componentsViewModel, ComponentType componentType, FullConfiguration fullConfiguration)
    {
        ComponentsViewModel = componentsViewModel;

        // If componentType is the enum default, the setter returns early without a notification,
        // but the field already holds that value, so Type is still correct.
        Type = componentType;

        this.fullConfiguration = fullConfiguration;

        // Every command except OpenUriCommand is built with this entry as its target, and all of
        // them are set before the URI import runs.
        InitCommands();

        ImportFullConfiguration();
    }

    public void ImportFullConfiguration()
    {
        // Only Frontend and Backend map to a configured URI; any other type throws
        // NotImplementedException, and because the constructor calls this method, constructing an
        // entry with such a type fails.
        switch (Type)
        {
            case ComponentType.Frontend:
                Uri = fullConfiguration.UrlConfiguration.FrontendUri;
                break;
            case ComponentType.Backend:
                Uri = fullConfiguration.UrlConfiguration.BackendUri;
                break;
            default:
                throw new NotImplementedException();
        }
    }

    private void InitCommands()
    {
        OpenUriCommand = new OpenUriCommand();
        EditComponentUrlCommand = new EditComponentUrlCommand(this);
        ShowDetailedErrorCommand = new ShowDetailedErrorCommand(this);
        ShowServerCertificateValidationErrorCommand = new ShowServerCertificateValidationErrorCommand(this);
    }
}
