/*
 * Wraps a Certificate for display and subject selection in the deploy view: the constructor copies
 * its fields into notifying properties and preselects the first subject. Subjects and
 * AlternateNames both receive certificate.Subjects. AreMultipleSubjectsAvailable and
 * IsSelectedSubjectWildcard are computed on each read and have no fields of their own. The setters
 * of Subjects and SelectedSubject raise change notifications for them, so bindings on the derived
 * flags refresh. SubdomainForWildcard starts as an empty string rather than null and is not filled
 * from the certificate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Configuration;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.DeployTmWeb;

public class CertificateViewModel : BaseViewModel
{
    private string issuer;
    private IEnumerable<string> subjects;
    private string selectedSubject;
    private IEnumerable<byte> certificateHash;
    private string expiryDate;
    private string name;
    private string certificateStore;
    private IEnumerable<string> alternateNames;
    private string subdomainForWildcard = string.Empty;

    /// <summary>
    /// The certificate is read once here; later changes to it are not reflected in this view model.
    /// </summary>
    public CertificateViewModel(Certificate certificate)
    {
        ImportCertificate(certificate);
    }

    public string Issuer
    {
        get { return issuer; }
        internal set
        {
            if (string.Equals(issuer, value, StringComparison.Ordinal))
                return;
            issuer = value;
            OnPropertyChanged(nameof(Issuer));
        }
    }

    public IEnumerable<string> Subjects
    {
        get { return subjects; }
        set
        {
            // Equals compares the sequence references, so assigning a new sequence with the same
            // items still raises the notifications.
            if (Equals(subjects, value))
                return;
            subjects = value;

            // The derived flag is raised before Subjects itself.
            OnPropertyChanged(nameof(AreMultipleSubjectsAvailable));
            OnPropertyChanged(nameof(Subjects));
        }
    }

    public bool AreMultipleSubjectsAvailable
    {
        get
        {
            // Null counts as no choice; otherwise the sequence is enumerated on each read, so two
            // subjects give true and one gives false.
            if (Subjects == null)
                return false;

            return Subjects.Count() > 1;
        }
    }

    public bool IsSelectedSubjectWildcard
    {
        get
        {
            if (SelectedSubject == null)
                return false;

            return SelectedSubject?.StartsWith("*.") ?? false;
        }
    }

    public string SubdomainForWildcard
    {
        get { return subdomainForWildcard; }
        set
        {
            if (string.Equals(subdomainForWildcard, value, StringComparison.Ordinal))
                return;
            subdomainForWildcard = value;
            OnPropertyChanged(nameof(SubdomainForWildcard));
        }
    }

    public string SelectedSubject
    {
        get { return selectedSubject; }
        set
        {
            if (string.Equals(selectedSubject, value, StringComparison.Ordinal))
                return;
            selectedSubject = value;

            // IsSelectedSubjectWildcard is derived from SelectedSubject, so it is raised on every
            // selection change.
            OnPropertyChanged(nameof(IsSelectedSubjectWildcard));
            OnPropertyChanged(nameof(SelectedSubject));
        }
    }

    public IEnumerable<byte> CertificateHash
    {
        get { return certificateHash; }
        internal set
        {
            // Reference comparison here too, so a new sequence with identical bytes still counts
            // as a change.
            if (Equals(certificateHash, value))
                return;
            certificateHash = value;
            OnPropertyChanged(nameof(CertificateHash));
        }
    }

    public string ExpiryDate
    {
        get { return expiryDate; }
        internal set
        {
            if (string.Equals(expiryDate, value, StringComparison.Ordinal))
                return;
            expiryDate = value;
            OnPropertyChanged(nameof(ExpiryDate));
        }
    }

    public string Name
    {
        get { return name; }
        internal set
        {
            if (string.Equals(name, value, StringComparison.Ordinal))
                return;
            name = value;
            OnPropertyChanged(nameof(Name));
        }
    }

    public string CertificateStore
    {
        get { return certificateStore; }
        internal set
        {
            if (string.Equals(certificateStore, value, StringComparison.Ordinal))
                return;
            certificateStore = value;
            OnPropertyChanged(nameof(CertificateStore));
        }
    }

    public IEnumerable<string> AlternateNames
    {
        get { return alternateNames; }
        set
        {
            if (Equals(alternateNames, value))
                return;
            alternateNames = value;
            OnPropertyChanged(nameof(AlternateNames));
        }
    }

    #region Methods

    private void ImportCertificate(Certificate certificate)
    {
        // The certificate is checked before any property is assigned.
        CheckUtils.EnsureNotNull(certificate);

        CertificateHash = certificate.CertificateHash;
        CertificateStore = certificate.CertificateStore;
        ExpiryDate = certificate.ExpiryDate;
        Issuer = certificate.Issuer;
        Name = certificate.Name;

        // Both properties reference the same sequence from certificate.Subjects.
        AlternateNames = certificate.Subjects;
        Subjects = certificate.Subjects;
        // A null subject list leaves the selection null, and an empty list also gives null through
        // FirstOrDefault.
        SelectedSubject = Subjects?.FirstOrDefault();
    }

    #endregion
}
