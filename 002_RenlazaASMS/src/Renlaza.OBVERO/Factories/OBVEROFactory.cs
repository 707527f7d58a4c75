/*
 * Configures a Unity container for the OBVERO modules by registering the data context, a base
 * factory extension, the container itself, three DAO classes and eleven module interface mappings.
 * Every registration uses HierarchicalLifetimeManager, so each registered type is built once per
 * container and child containers build their own. DAO classes are resolved as concrete types
 * behind a virtual method interceptor, while modules are resolved through their interfaces behind
 * an interface proxy, and both route calls through the policy injection pipeline. These
 * registrations run when the extension is added to a container, which calls Initialize.
 */
namespace Renlaza.OBVERO.Factories
{
    using Renlaza.ASMS.Business.Rules;
    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Data.Context;
    using Renlaza.ASMS.Factories;
    using Renlaza.ASMS.Interfaces;
    using Microsoft.Practices.Unity;
    using Microsoft.Practices.Unity.InterceptionExtension;

    /// <summary>
    /// Class responsible for the initial configuration of the mappings between
    /// the interface and the concrete class.
    /// </summary>
    public class OBVEROFactory : UnityContainerExtension
    {
        /// <summary>
        /// Initiliazes.
        /// </summary>
        protected override void Initialize()
        {
            // Register Global Types
            Container.RegisterType<ASMSContext>(new HierarchicalLifetimeManager());
            // Unity initializes an added extension right away, so this comes after the context
            // registration to have that mapping already in place when the extension's own setup
            // runs.
            Container.AddNewExtension<BaseFactory<ASMSContext>>();
            // Lets classes that take an IUnityContainer dependency receive this container.
            Container.RegisterInstance<IUnityContainer>(Container, new HierarchicalLifetimeManager());

            // Set up mapping between DataAccess layer instances and actual classes, resulting in a tree of 
            // objects being built when we need to resolve an instance 
            Container.RegisterType<BannerDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            // VirtualMethodInterceptor works through a generated subclass, so policies apply only
            // to virtual members of each DAO; calls to non-virtual methods skip the pipeline.
            Container.RegisterType<BrandDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            Container.RegisterType<NewsDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            // Set up mapping between interfaces and Modules instances, resulting in a tree of 
            // objects being built when we need to resolve an instance 
            Container.RegisterType<IBanner, Banner>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            // InterfaceInterceptor wraps the resolved object in a proxy, so only calls made
            // through the interface are intercepted; code that news up or resolves the concrete
            // class directly gets no policies.
            Container.RegisterType<IBrands, Brands>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            Container.RegisterType<INews, News>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            Container.RegisterType<IAuthentication, Authentication>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            Container.RegisterType<IAuthorization, Authorization>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            Container.RegisterType<ILicenses, Licenses>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            Container.RegisterType<IProcess, Process>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            Container.RegisterType<IReports, Reports>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            Container.RegisterType<IDashboards, Dashboards>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            Container.RegisterType<ITours, Tours>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            // Each mapping is the default, unnamed registration, so a later RegisterType for the
            // same interface in this container replaces it.
            Container.RegisterType<IWizards, Wizards>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());
        }
    }
}
