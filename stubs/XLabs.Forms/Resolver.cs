// Stand-in for the XLabs IoC library (XLabs.Ioc), which NuGet here doesn't serve.
namespace XLabs.Ioc
{
    /// <summary>
    /// A container that hands out the instance registered for a type, or null when none is.
    /// </summary>
    public interface IResolver
    {
        T Resolve<T>() where T : class;
    }

    /// <summary>
    /// The app-wide service locator. The Android head installs the container once at start.
    /// </summary>
    public static class Resolver
    {
        private static IResolver resolver;

        public static bool IsSet
        {
            get { return resolver != null; }
        }

        public static void SetResolver(IResolver value)
        {
            resolver = value;
        }

        /// <summary>
        /// Returns the instance registered for T, or null when nothing (or no container) is set.
        /// </summary>
        public static T Resolve<T>() where T : class
        {
            return resolver == null ? null : resolver.Resolve<T>();
        }
    }
}
