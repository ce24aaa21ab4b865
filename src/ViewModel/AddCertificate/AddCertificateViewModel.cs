/*
 * Backs the add-certificate dialog: the user chooses between generating and importing, with Import
 * preselected, then picks a .pfx file and enters its password, and the commands read these values
 * from here. IDataErrorInfo lets bindings validate input; the indexer checks only
 * CertificateFileNameForImport with FilePathValidationRule. Setting the file name also raises a
 * change for "Item", the default name of the C# indexer, next to the property's own notification.
 * AddCertificateCommand sets WasAddingCertificateSuccessful after a successful import and then
 * closes the window through CloseWindowCommand.
 */
using System;
using System.ComponentModel;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ValidationRules;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.AddCertificate.Commands;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.AddCertificate;

public class AddCertificateViewModel : BaseViewModel, IDataErrorInfo
{
    /// <summary>
    /// Passed unchanged to LoadCertificateFileIntoStore; it stays null if the user never enters a
    /// password.
    /// </summary>
    private string certificatePasswordForImport;
    /// <summary>
    /// Only AddCertificateCommand sets this, and only after the certificate was loaded into the
    /// store without an exception.
    /// </summary>
    private bool wasAddingCertificateSuccessful;
    /// <summary>
    /// Import is the default, so the converter checks the Import radio button when the dialog
    /// opens.
    /// </summary>
    private AddCertificateType addCertificateType = AddCertificateType.Import;
    private string certificateFileNameForImport;
    private SelectCertificateFileNameCommand selectCertificateFileNameCommand;
    private CloseWindowCommand closeWindowCommand;
    private AddCertificateCommand addCertificateCommand;

    public string CertificatePasswordForImport
    {
        get { return certificatePasswordForImport; }
        set
        {
            if (string.Equals(certificatePasswordForImport, value, StringComparison.Ordinal))
                return;
            certificatePasswordForImport = value;
            OnPropertyChanged(nameof(CertificatePasswordForImport));
        }
    }

    public bool WasAddingCertificateSuccessful
    {
        get { return wasAddingCertificateSuccessful; }
        set
        {
            if (wasAddingCertificateSuccessful == value)
                return;
            wasAddingCertificateSuccessful = value;
            OnPropertyChanged(nameof(WasAddingCertificateSuccessful));
        }
    }

    public AddCertificateType AddCertificateType
    {
        get { return addCertificateType; }
        set
        {
            if (addCertificateType == value)
                return;
            addCertificateType = value;
            OnPropertyChanged(nameof(AddCertificateType));
        }
    }

    public string CertificateFileNameForImport
    {
        get { return certificateFileNameForImport; }
        set
        {
            if (string.Equals(certificateFileNameForImport, value, StringComparison.Ordinal))
                return;
            certificateFileNameForImport = value;
            // "Item" is raised before the property itself, on every change of the file name.
            OnPropertyChanged("Item");
            OnPropertyChanged(nameof(CertificateFileNameForImport));
        }
    }

    public SelectCertificateFileNameCommand SelectCertificateFileNameCommand
    {
        get { return selectCertificateFileNameCommand; }
        private set
        {
            if (Equals(selectCertificateFileNameCommand, value))
                return;
            selectCertificateFileNameCommand = value;
            OnPropertyChanged(nameof(SelectCertificateFileNameCommand));
        }
    }

    public CloseWindowCommand CloseWindowCommand
    {
        get { return closeWindowCommand; }
        set
        {
            if (Equals(closeWindowCommand, value))
                return;
            closeWindowCommand = value;
            OnPropertyChanged(nameof(CloseWindowCommand));
        }
    }

    public AddCertificateCommand AddCertificateCommand
    {
        get { return addCertificateCommand; }
        set
        {
            if (Equals(addCertificateCommand, value))
                return;
            addCertificateCommand = value;
            OnPropertyChanged(nameof(AddCertificateCommand));
        }
    }

    /// <summary>
    /// A fixed "-" is returned as the object-level error whatever the state of the fields.
    /// </summary>
    public string Error { get { return "-"; } }

    /// <summary>
    /// Returns an empty string for a valid column and the InvalidFilePath text otherwise.
    /// </summary>
    public string this[string columnName]
    {
        get
        {
            // Starts false, so every column name other than CertificateFileNameForImport, the
            // password included, yields the InvalidFilePath text.
            var isValidInputValue = false;

            if (columnName == nameof(CertificateFileNameForImport))
            {
                // Validates the current value with the current culture; the rule's result alone
                // decides validity.
                var isCertificateFileNameForImportValid = new FilePathValidationRule().Validate(CertificateFileNameForImport, System.Globalization.CultureInfo.CurrentCulture).IsValid;
                if (isCertificateFileNameForImportValid)
                    isValidInputValue = true;
            }

            if (isValidInputValue)
                return string.Empty;

            return Properties.AddCertificate.InvalidFilePath;
        }
    }

    public AddCertificateViewModel()
    {
        InitializeCommands();
    }

    /// <summary>
    /// Each command receives this instance, so all three read and write the same dialog state.
    /// </summary>
    private void InitializeCommands()
    {
        SelectCertificateFileNameCommand = new SelectCertificateFileNameCommand(this);
        CloseWindowCommand = new CloseWindowCommand(this);
        AddCertificateCommand = new AddCertificateCommand(this);
    }
}
