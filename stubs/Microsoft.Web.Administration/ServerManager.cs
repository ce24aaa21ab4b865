// Stand-in for IIS's management API (Microsoft.Web.Administration), which needs an installed IIS.
// It keeps sites and application pools in memory, shared by every ServerManager of the process,
// and has only the members the configuration tool calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Web.Administration
{
    public enum ObjectState
    {
        Starting,
        Started,
        Stopping,
        Stopped,
        Unknown
    }

    public enum ManagedPipelineMode
    {
        Integrated,
        Classic
    }

    public class ServerManager : IDisposable
    {
        private static readonly SiteCollection sites = new SiteCollection();

        private static readonly ApplicationPoolCollection applicationPools = new ApplicationPoolCollection();

        public SiteCollection Sites => sites;

        public ApplicationPoolCollection ApplicationPools => applicationPools;

        /// <summary>
        /// Changes take effect at once in this stand-in.
        /// </summary>
        public void CommitChanges()
        {
        }

        /// <summary>
        /// Dispose releases nothing in this stub, while the real ServerManager frees the
        /// configuration it loaded from IIS.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public abstract class NamedCollection<T> : IEnumerable<T>
    {
        protected readonly List<T> items = new List<T>();

        protected abstract string GetName(T item);

        public T this[string name]
        {
            get
            {
                lock (items)
                {
                    return items.FirstOrDefault(item => string.Equals(GetName(item), name, StringComparison.OrdinalIgnoreCase));
                }
            }
        }

        protected T AddNew(T item)
        {
            lock (items)
            {
                if (this[GetName(item)] != null)
                {
                    throw new ArgumentException($"an element named {GetName(item)} exists already");
                }

                items.Add(item);
                return item;
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            lock (items)
            {
                return items.ToList().GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ApplicationPoolCollection : NamedCollection<ApplicationPool>
    {
        protected override string GetName(ApplicationPool item) => item.Name;

        public ApplicationPool Add(string name) => AddNew(new ApplicationPool(name));
    }

    public class ApplicationPool
    {
        internal ApplicationPool(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public string ManagedRuntimeVersion { get; set; } = "v4.0";

        public ManagedPipelineMode ManagedPipelineMode { get; set; }

        public ObjectState State { get; private set; } = ObjectState.Started;

        /// <summary>
        /// Recycle here only sets State to Started and returns it, while the real method asks IIS
        /// to recycle the pool's worker processes.
        /// </summary>
        public ObjectState Recycle()
        {
            State = ObjectState.Started;
            return State;
        }
    }

    public class SiteCollection : NamedCollection<Site>
    {
        protected override string GetName(Site item) => item.Name;

        public Site Add(string name, string bindingProtocol, string bindingInformation, string physicalPath)
        {
            var site = new Site(name, physicalPath);
            site.Bindings.Add(bindingInformation, bindingProtocol);
            return AddNew(site);
        }

        public Site Add(string name, string bindingInformation, string physicalPath, byte[] certificateHash, string certificateStore)
        {
            if (certificateHash == null || certificateHash.Length == 0)
            {
                throw new ArgumentException("an https binding needs a certificate");
            }

            var site = new Site(name, physicalPath);
            site.Bindings.Add(bindingInformation, certificateHash, certificateStore);
            return AddNew(site);
        }
    }

    public class Site
    {
        internal Site(string name, string physicalPath)
        {
            Name = name;
            Applications.Add("/", physicalPath);
        }

        public string Name { get; }

        public ObjectState State { get; set; } = ObjectState.Started;

        public BindingCollection Bindings { get; } = new BindingCollection();

        public ApplicationCollection Applications { get; } = new ApplicationCollection();
    }

    public class BindingCollection : List<Binding>
    {
        public Binding Add(string bindingInformation, string bindingProtocol)
        {
            var binding = new Binding { BindingInformation = bindingInformation, Protocol = bindingProtocol };
            Add(binding);
            return binding;
        }

        public Binding Add(string bindingInformation, byte[] certificateHash, string certificateStoreName)
        {
            var binding = new Binding { BindingInformation = bindingInformation, Protocol = "https", CertificateHash = certificateHash, CertificateStoreName = certificateStoreName };
            Add(binding);
            return binding;
        }
    }

    public class Binding
    {
        public string Protocol { get; set; }

        /// <summary>
        /// "address:port:host", e.g. "*:80:".
        /// </summary>
        public string BindingInformation { get; set; }

        public byte[] CertificateHash { get; set; }

        public string CertificateStoreName { get; set; }
    }

    public class ApplicationCollection : NamedCollection<Application>
    {
        protected override string GetName(Application item) => item.Path;

        public Application Add(string path, string physicalPath) => AddNew(new Application(path, physicalPath));
    }

    public class Application
    {
        internal Application(string path, string physicalPath)
        {
            Path = path;
            VirtualDirectories.Add("/", physicalPath);
        }

        public string Path { get; }

        public string ApplicationPoolName { get; set; } = "DefaultAppPool";

        public VirtualDirectoryCollection VirtualDirectories { get; } = new VirtualDirectoryCollection();
    }

    public class VirtualDirectoryCollection : NamedCollection<VirtualDirectory>
    {
        protected override string GetName(VirtualDirectory item) => item.Path;

        public VirtualDirectory Add(string path, string physicalPath) => AddNew(new VirtualDirectory { Path = path, PhysicalPath = physicalPath });
    }

    public class VirtualDirectory
    {
        public string Path { get; set; }

        public string PhysicalPath { get; set; }
    }
}
