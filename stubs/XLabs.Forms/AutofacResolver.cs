// Stand-in for the XLabs Autofac adapter (XLabs.Ioc.Autofac), which NuGet here doesn't serve.
using Autofac;

namespace XLabs.Ioc.Autofac
{
    /// <summary>
    /// Answers Resolver.Resolve from an Autofac container; an unregistered type gives null.
    /// </summary>
    public class AutofacResolver : IResolver
    {
        private readonly IContainer container;

        public AutofacResolver(IContainer container)
        {
            this.container = container;
        }

        public T Resolve<T>() where T : class
        {
            return container.ResolveOptional<T>();
        }
    }
}
