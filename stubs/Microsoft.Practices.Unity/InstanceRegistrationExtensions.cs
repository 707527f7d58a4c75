// Stands in for Unity 2-4's RegisterInstance<T>(instance, LifetimeManager) when given a
// HierarchicalLifetimeManager, which Unity 5.11.10 refuses (not an IInstanceLifetimeManager; used by
// OBVEROFactory). Handed on to RegisterFactory, which accepts it. Namespace Microsoft.Practices.Unity, which the
// factories import. A container registered as its own IUnityContainer keeps answering as in Unity 2-4, where every
// container (a child too) registered itself: each container resolves IUnityContainer to itself.
using Unity;
using Unity.Lifetime;

namespace Microsoft.Practices.Unity
{
    public static class InstanceRegistrationExtensions
    {
        public static IUnityContainer RegisterInstance<TInterface>(this IUnityContainer container, TInterface instance, HierarchicalLifetimeManager lifetimeManager)
        {
            if (typeof(TInterface) == typeof(IUnityContainer) && ReferenceEquals(instance, container))
            {
                return container.RegisterFactory(typeof(TInterface), null, (c, t, n) => c, lifetimeManager);
            }
            return container.RegisterFactory(typeof(TInterface), null, (c, t, n) => instance, lifetimeManager);
        }
    }
}
