// Stands in for Unity 2-4's RegisterInstance<T>(instance, LifetimeManager) when given a
// HierarchicalLifetimeManager, which Unity 5.11.10 refuses (not an IInstanceLifetimeManager; used by
// OBVEROFactory). Handed on to RegisterFactory, which accepts it. Namespace Microsoft.Practices.Unity, which the
// factories import.
using Unity;
using Unity.Lifetime;

namespace Microsoft.Practices.Unity
{
    public static class InstanceRegistrationExtensions
    {
        public static IUnityContainer RegisterInstance<TInterface>(this IUnityContainer container, TInterface instance, HierarchicalLifetimeManager lifetimeManager)
        {
            return container.RegisterFactory(typeof(TInterface), null, (c, t, n) => instance, lifetimeManager);
        }
    }
}
