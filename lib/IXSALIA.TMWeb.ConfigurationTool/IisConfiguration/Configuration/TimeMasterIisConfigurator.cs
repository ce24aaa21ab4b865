/*
 * Changes the local IIS configuration through one ServerManager that the instance owns and
 * releases in Dispose. The fluent methods return the instance so calls can be chained. Each of
 * them commits right after its change, so if a later step fails, the earlier ones stay in place.
 * The application pool should exist before a site or application is pointed at it, and
 * AddFrontend, AddBackend and AddApplication need the named site to exist. The static certificate
 * methods work on the machine's certificate stores and do not use the ServerManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.ComponentConfiguration;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration;
using Microsoft.Web.Administration;

namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Configuration
{
    /// <summary>
    /// Deploys TimeMaster WEB into IIS: its application pool, a new site or the two applications
    /// in an existing site. Each step commits its own change.
    /// </summary>
    public class TimeMasterIisConfigurator : IDisposable
    {
        /// <summary>
        /// The pool is looked up by this name before it is added, so a second run reuses the same
        /// pool.
        /// </summary>
        public const string ApplicationPoolName = "TimemasterWeb";
        public const string SiteName = "Timemaster WEB";

        /// <summary>
        /// The stores are searched in this order, and the first entry is also the store that
        /// LoadCertificateFileIntoStore imports into.
        /// </summary>
        private static readonly string[] certificateStoreNames = { "My", "WebHosting" };

        private const string SubjectAlternativeNameOid = "2.5.29.17";

        private readonly ServerManager serverManager = new ServerManager();

        public TimeMasterIisConfigurator AddTimemasterWebApplicationPool()
        {
            // An existing pool of that name is reused, and .NET 4 integrated mode is set on it
            // either way, so a pool changed by hand is put back.
            var applicationPool = serverManager.ApplicationPools[ApplicationPoolName] ?? serverManager.ApplicationPools.Add(ApplicationPoolName);
            applicationPool.ManagedRuntimeVersion = "v4.0";
            applicationPool.ManagedPipelineMode = ManagedPipelineMode.Integrated;
            serverManager.CommitChanges();

            return this;
        }

        /// <summary>
        /// A new site on all addresses of the port, rooted in the frontend folder's parent, with
        /// the frontend and the backend as applications.
        /// </summary>
        public TimeMasterIisConfigurator AddTimeMasterWithDefaultSite(string backendInstallationPath, string frontendInstallationPath, Protocol protocol, int port, IEnumerable<byte> certificateHash, string certificateStore)
        {
            // TrimEnd makes a path with a trailing separator give its real parent: for
            // C:\Web\Frontend\ the parent becomes C:\Web and not C:\Web\Frontend.
            string rootPath = Directory.GetParent(frontendInstallationPath.TrimEnd('\\', '/')).FullName;
            // The address is * and the host name is empty: for port 8080 this gives "*:8080:",
            // which matches any address and any host.
            string bindingInformation = $"*:{port}:";

            // https uses the overload that takes the certificate hash and store, while http uses
            // the overload that takes the protocol name. The hash is copied into an array, and a
            // null hash stays null.
            var site = protocol == Protocol.Https
                ? serverManager.Sites.Add(SiteName, bindingInformation, rootPath, certificateHash?.ToArray(), certificateStore)
                : serverManager.Sites.Add(SiteName, ProtocolConverter.ConvertToProtocolString(protocol), bindingInformation, rootPath);
            // The root application created with the site is put into the same pool, so the whole
            // site runs under it.
            site.Applications["/"].ApplicationPoolName = ApplicationPoolName;
            serverManager.CommitChanges();

            // Both applications are then added under the new site, each with its own commit.
            return AddFrontend(SiteName, frontendInstallationPath).AddBackend(SiteName, backendInstallationPath);
        }

        public TimeMasterIisConfigurator AddFrontend(string siteName, string frontendInstallationPath)
        {
            return AddApplication(siteName, FullConfiguration.FrontendApplicationPath, frontendInstallationPath);
        }

        public TimeMasterIisConfigurator AddBackend(string siteName, string backendInstallationPath)
        {
            return AddApplication(siteName, FullConfiguration.BackendApplicationPath, backendInstallationPath);
        }

        public TimeMasterIisConfigurator RestartAppPool()
        {
            // The pool must already exist: the indexer gives null for an unknown name, which the
            // lookup in AddTimemasterWebApplicationPool relies on.
            serverManager.ApplicationPools[ApplicationPoolName].Recycle();

            return this;
        }

        public IEnumerable<IisSite> GetIisSites()
        {
            // ToList reads every site now, while the ServerManager is open. IisSite copies only
            // plain values and lists, so the result stays usable after Dispose.
            return serverManager.Sites.Select(site => new IisSite(site)).ToList();
        }

        /// <summary>
        /// The certificates of the local machine's stores that IIS offers for https bindings.
        /// </summary>
        public static IEnumerable<Certificate> GetAllCertsFromIisStores()
        {
            var certificates = new List<Certificate>();
            foreach (string storeName in certificateStoreNames)
            {
                using (var store = new X509Store(storeName, StoreLocation.LocalMachine))
                {
                    try
                    {
                        // OpenExistingOnly keeps a missing store from being created. The failure
                        // that follows is caught, and that store is skipped.
                        store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
                    }
                    catch (CryptographicException)
                    {
                        // the WebHosting store exists only where IIS created it
                        continue;
                    }

                    // ExpiryDate is formatted in the current culture's short date. Name falls back
                    // to the subject's simple name when the certificate has no friendly name.
                    // Issuer reads the same kind of name for the issuer.
                    certificates.AddRange(store.Certificates.Cast<X509Certificate2>().Select(certificate => new Certificate
                    {
                        CertificateHash = certificate.GetCertHash(),
                        CertificateStore = storeName,
                        ExpiryDate = certificate.NotAfter.ToShortDateString(),
                        Issuer = certificate.GetNameInfo(X509NameType.SimpleName, true),
                        Name = string.IsNullOrEmpty(certificate.FriendlyName) ? certificate.GetNameInfo(X509NameType.SimpleName, false) : certificate.FriendlyName,
                        Subjects = GetSubjects(certificate),
                    }));
                }
            }

            return certificates;
        }

        /// <summary>
        /// Imports a .pfx with its private key into the local machine's personal store.
        /// </summary>
        public static void LoadCertificateFileIntoStore(string fileName, string password)
        {
            // MachineKeySet with PersistKeySet stores the private key for the machine and keeps it
            // after this process ends, so other processes can use the key. A wrong password throws
            // here, before any store is opened.
            var certificate = new X509Certificate2(fileName, password, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.PersistKeySet);

            using (var store = new X509Store(certificateStoreNames[0], StoreLocation.LocalMachine))
            {
                store.Open(OpenFlags.ReadWrite);
                store.Add(certificate);
            }
        }

        private TimeMasterIisConfigurator AddApplication(string siteName, string applicationPath, string physicalPath)
        {
            // A throw expression reports an unknown site name as an ArgumentException instead of a
            // null dereference further down.
            var site = serverManager.Sites[siteName] ?? throw new ArgumentException($"IIS site {siteName} does not exist");

            // An existing application keeps its entry, but the next line still points its root
            // virtual directory at the given path, so a rerun with a moved installation updates
            // the path.
            var application = site.Applications[applicationPath] ?? site.Applications.Add(applicationPath, physicalPath);
            application.VirtualDirectories["/"].PhysicalPath = physicalPath;
            application.ApplicationPoolName = ApplicationPoolName;
            serverManager.CommitChanges();

            return this;
        }

        private static IEnumerable<string> GetSubjects(X509Certificate2 certificate)
        {
            // The subject's DNS name comes first; an empty or null name is dropped by the final
            // filter.
            var subjects = new List<string> { certificate.GetNameInfo(X509NameType.DnsName, false) };

            // Looked up by OID; the result is null when the certificate has no alternative names
            // extension.
            var alternativeNames = certificate.Extensions[SubjectAlternativeNameOid];
            // Entries without "DNS", such as IP addresses, are skipped, and the text after the
            // first '=' or ':' is kept and trimmed; for example, "DNS Name=*.example.org" becomes
            // "*.example.org".
            if (alternativeNames != null)
            {
                // "DNS Name=a.example.org, DNS Name=*.example.org"
                subjects.AddRange(alternativeNames.Format(false)
                    .Split(new[] { ',', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                    .Where(entry => entry.Contains("DNS"))
                    .Select(entry => entry.Substring(entry.IndexOfAny(new[] { '=', ':' }) + 1).Trim()));
            }

            // Distinct drops a name that appears both as the subject and among the alternative
            // names.
            return subjects.Where(subject => !string.IsNullOrEmpty(subject)).Distinct().ToList();
        }

        public void Dispose()
        {
            serverManager.Dispose();
        }
    }
}
