/*
 * Sets up the Unity container for the platform: a BaseContext per container scope, the
 * interception extension, platform-wide registrations, the rule engine, a DAO and a set of
 * ISearchable rules, each keyed by its class's full name. Registered types are wrapped with policy
 * injection. Calls into types of the Renlaza.ASMS.Business.Rules namespace pass through
 * UTCCallHandler, which turns UTC DateTime arguments into local time and hands exceptions to
 * ExceptionHandler. The interception extension is added before any registration that relies on it.
 */
using Renlaza.ASMS.Business.Rules;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Exceptions;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.InterceptionExtension;

namespace Renlaza.ASMS.Factories
{
    /// <summary>
    /// Fabrica de la plataforma ASMS: registra sus DAOs y reglas de negocio (registros por defecto) con el
    /// contexto de la plataforma.
    /// </summary>
    public class ASMSFactory : BaseFactory<BaseContext>
    {
        /// <summary>
        /// Inicializa las clases de la plataforma.
        /// </summary>
        protected override void Initialize()
        {
            // Hierarchical lifetime keeps one BaseContext per container or child container, so
            // types resolved in the same scope that take a BaseContext share one instance.
            this.Container.RegisterType<BaseContext>(new HierarchicalLifetimeManager());
            // This must come before the interception registrations and before
            // Configure<Interception>() below, which needs the extension already added.
            this.Container.AddNewExtension<Interception>();

            this.RegisterPlatform(null);

            // The constructor taking a BaseContext is chosen explicitly, and that context is
            // resolved from this container. Interface interception only catches calls made through
            // IRule.
            this.Container.RegisterType<Common.Interfaces.IRule, Common.Business.Rules.RuleEngine>(
                new HierarchicalLifetimeManager(),
                new InjectionConstructor(typeof(BaseContext)),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            #region DAO

            // DAOs construidos solo con el contexto ASMSContext (Brands)
            this.Container.RegisterType<BrandConsoleDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            #endregion

            #region Rule for type

            // Each ISearchable is registered under its type's full name, so callers resolve it by
            // that name. A second registration with the same name would replace the first.
            this.Container.RegisterType<ISearchable, Catalogs>(
                typeof(Catalogs).FullName,
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<ISearchable, GeoFences>(
                typeof(GeoFences).FullName,
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<ISearchable, Group>(
                typeof(Group).FullName,
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<ISearchable, Status>(
                typeof(Status).FullName,
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<ISearchable, Calendar>(
                typeof(Calendar).FullName,
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<ISearchable, User>(
                typeof(User).FullName,
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            #endregion

            #region Exceptions section

            // The policy matches types in the business rules namespace and wraps their intercepted
            // calls in UTCCallHandler with the BusinessRules exception policy.
            this.Container
                .Configure<Interception>()
                .AddPolicy("UTC.ASMS.Business.Rules")
                .AddMatchingRule<NamespaceMatchingRule>(
                    new InjectionConstructor("Renlaza.ASMS.Business.Rules"))
                .AddCallHandler<UTCCallHandler>(
                    new InjectionConstructor(PolicyType.BusinessRules));

            #endregion
        }
    }
}
