using Unity;

namespace IXSALIA.TMWeb.ConfigurationTool.UnityConfiguration
{
    /// <summary>
    /// The tool's one container: registered instances are shared, other classes are built with
    /// constructor and [Dependency] property injection. A new registration replaces the old one.
    /// </summary>
    public static class UnityConfig
    {
        private static readonly IUnityContainer container = new UnityContainer();

        public static T Resolve<T>()
        {
            return container.Resolve<T>();
        }

        public static void RegisterInstance<T>(T instance)
        {
            container.RegisterInstance(instance);
        }
    }
}
