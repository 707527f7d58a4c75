/*
 * Registers the CMDB module's data context, data-access classes and business-rule classes in a
 * Unity container, and sets up one interception policy over the business-rules namespace. When the
 * extension is added to a container, Initialize registers CMDBContext, adds the shared BaseFactory
 * extension for that context, then registers each DAO as a concrete type and each rule class
 * behind an interface. Every registration uses a hierarchical lifetime and policy-injection
 * behavior, so resolved objects can be routed through handlers chosen by the policy configured at
 * the end. The same CI class is also exposed under several shared interfaces by name.
 */
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Factories;
using Renlaza.ASMS.Util;
using Renlaza.CMDB.Business.Rules;
using Renlaza.CMDB.Data.Access;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Interfaces;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.InterceptionExtension;
namespace Renlaza.CMDB.Factories
{
  /// <summary>
  /// Unity runs Initialize when this extension is added to a container, and all registrations below
  /// go into that container.
  /// </summary>
  public class CMDBFactory : UnityContainerExtension
  {
    protected override void Initialize()
    {
      // HierarchicalLifetimeManager keeps one CMDBContext per container and per child container,
      // so objects resolved in the same child container share one context and it is disposed with
      // that container.
      this.Container.RegisterType<CMDBContext>(new HierarchicalLifetimeManager(),new InjectionMember[0]);

      // Adds the generic factory extension closed over this module's context type.
      this.Container.AddNewExtension<BaseFactory<CMDBContext>>();

      

      #region DAO

      // The DAOs are registered as concrete classes. VirtualMethodInterceptor builds a derived
      // type, so only their virtual members can be intercepted, and PolicyInjectionBehavior runs
      // whichever policies match those members.
      this.Container.RegisterType<CIOpenedDAO>(new HierarchicalLifetimeManager(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());
      this.Container.RegisterType<CIDWDAO>(new HierarchicalLifetimeManager(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());
      this.Container.RegisterType<CISelfOpenedDAO>(new HierarchicalLifetimeManager(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());
      this.Container.RegisterType<CISelfClosedDAO>(new HierarchicalLifetimeManager(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());
      this.Container.RegisterType<CISelfDWDAO>(new HierarchicalLifetimeManager(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());
      this.Container.RegisterType<AuditDAO>(new HierarchicalLifetimeManager(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());
      this.Container.RegisterType<BaseLineCIDAO>(new HierarchicalLifetimeManager(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());
      this.Container.RegisterType<BaseLineDAO>(new HierarchicalLifetimeManager(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());
      this.Container.RegisterType<CIHistoryDAO>(new HierarchicalLifetimeManager(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());
      this.Container.RegisterType<CISelfHistoryDAO>(new HierarchicalLifetimeManager(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());
      this.Container.RegisterType<ComponentClosedDAO>(new HierarchicalLifetimeManager(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());
      this.Container.RegisterType<ComponentHistoryDAO>(new HierarchicalLifetimeManager(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());
      this.Container.RegisterType<ComponentOpenedDAO>(new HierarchicalLifetimeManager(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());
      this.Container.RegisterType<ProjectCIClosedDAO>(new HierarchicalLifetimeManager(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());
      this.Container.RegisterType<ProjectCIOpenedDAO>(new HierarchicalLifetimeManager(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());
      this.Container.RegisterType<UserCIHistoryDAO>(new HierarchicalLifetimeManager(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());
      
      
#endregion
      #region Reglas del negocio
      // InterfaceInterceptor wraps the instance in a proxy implementing ICI, so only calls made
      // through the interface reach the policy handlers. The FactoryUtil member supplies the
      // constructor injection built from the context and rule types.
      this.Container.RegisterType<ICI, CI>(new HierarchicalLifetimeManager(), FactoryUtil.GeInjectionConstructor<CMDBContext, CI>(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<InterfaceInterceptor>());
      this.Container.RegisterType<IAudit, Audit>(new HierarchicalLifetimeManager(), FactoryUtil.GeInjectionConstructor<CMDBContext, Audit>(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<InterfaceInterceptor>());
      this.Container.RegisterType<IBaseLine, BaseLine>(new HierarchicalLifetimeManager(), FactoryUtil.GeInjectionConstructor<CMDBContext, BaseLine>(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<InterfaceInterceptor>());
      // Component and Depreciation get no injection-constructor member, so Unity picks their
      // constructor by its default rule.
      this.Container.RegisterType<IComponent, Business.Rules.Component>(new HierarchicalLifetimeManager(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<InterfaceInterceptor>());
      this.Container.RegisterType<IDepreciation, Depreciation>(new HierarchicalLifetimeManager(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<InterfaceInterceptor>());

      // A named registration, so it does not replace a default one. A caller resolving ISearchable
      // with the name "Renlaza.CMDB.Business.Rules.CI" gets a CI.
      this.Container.RegisterType<ASMS.Interfaces.ISearchable, CI>("Renlaza.CMDB.Business.Rules.CI", new HierarchicalLifetimeManager(), FactoryUtil.GeInjectionConstructor<CMDBContext, CI>(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<InterfaceInterceptor>());

      // The name is the enum member's text, RenlazaType.CI.ToString(). The same name is reused for
      // four interfaces without clashing, because Unity keys registrations by type and name. Each
      // registration has its own lifetime manager, so resolving ICI and IApprovable in one child
      // container yields separate CI instances.
      this.Container.RegisterType<ASMS.Interfaces.IApprovable, CI>(ASMS.Entities.RenlazaType.CI.ToString(), new HierarchicalLifetimeManager(), FactoryUtil.GeInjectionConstructor<CMDBContext, CI>(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<InterfaceInterceptor>());
      this.Container.RegisterType<ASMS.Interfaces.IRelationable, CI>(ASMS.Entities.RenlazaType.CI.ToString(), new HierarchicalLifetimeManager(), FactoryUtil.GeInjectionConstructor<CMDBContext, CI>(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<InterfaceInterceptor>());
      this.Container.RegisterType<ASMS.Interfaces.IHistoriable, CI>(ASMS.Entities.RenlazaType.CI.ToString(), new HierarchicalLifetimeManager(), FactoryUtil.GeInjectionConstructor<CMDBContext, CI>(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<InterfaceInterceptor>());
      this.Container.RegisterType<ASMS.Interfaces.IEvaluable, CI>(ASMS.Entities.RenlazaType.CI.ToString(), new HierarchicalLifetimeManager(), FactoryUtil.GeInjectionConstructor<CMDBContext, CI>(), new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<InterfaceInterceptor>());
      #endregion

      #region policias

      // Creates a policy whose NamespaceMatchingRule selects members of types in
      // Renlaza.CMDB.Business.Rules. Matching calls pass through a UTCCallHandler built with
      // PolicyType.BusinessRule. The DAOs in Data.Access do not match this rule, so their policy
      // behavior acts only where some other policy matches them.
      this.Container.Configure<Interception>().
        AddPolicy("UTC.CMDB.Business.Rules").AddMatchingRule<NamespaceMatchingRule>(new InjectionMember[] { new InjectionConstructor(new object[] { "Renlaza.CMDB.Business.Rules" }) })
        .AddCallHandler<UTCCallHandler>(new InjectionMember[] { new InjectionConstructor(new object[] { Common.Exceptions.PolicyType.BusinessRule }) });
      #endregion

    }
    
  }
}
