/*
 * Configures a Unity container for the desk. Initialize registers a hierarchical QUAMELIOContext
 * first, then adds the platform BaseFactory extension for that context. After that it maps the
 * data access classes, the business rule interfaces and the named rule lookups per record type,
 * and ends with one interception policy. Every registration uses HierarchicalLifetimeManager, so
 * each child container reuses one instance per registered type and disposes disposable ones along
 * with itself; objects resolved from the same child can therefore share a single context. Data
 * access classes are registered by concrete type and intercepted through virtual methods, while
 * rule classes are exposed through interfaces and intercepted through interface proxies, both via
 * policy injection. Rule classes are also registered under names taken from RenlazaType members or
 * class full names, so callers choose the implementation for a record type at run time.
 */
using Renlaza.QUAMELIO.Business.Rules;
using Renlaza.QUAMELIO.Data.Access;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Factories;
using Renlaza.ASMS.Interfaces;
using Renlaza.ASMS.Util;
using Renlaza.Common.Exceptions;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.InterceptionExtension;
using RenlazaType = Renlaza.ASMS.Entities.RenlazaType;

namespace Renlaza.QUAMELIO.Factories
{
    /// <summary>
    /// Clase base para la inicializacion lo un contenedor con clases de la plataforma RenlazaServiceDesk.
    /// </summary>
    public class QUAMELIOFactory : UnityContainerExtension
    {
        /// <summary>
        /// Inicializa las clases de la plataforma RenlazaServiceDesk.
        /// </summary>
        protected override void Initialize()
        {
            // With HierarchicalLifetimeManager the container and each child container made from it
            // hold their own QUAMELIOContext. The first resolve in a child creates it, later
            // resolves in that same child return it, and disposing the child disposes it. Anything
            // resolved from that child that asks for a QUAMELIOContext gets the shared instance,
            // while a second child gets a separate one. Resolving from the root instead keeps a
            // context alive for the root's whole life.
            this.Container.RegisterType<QUAMELIOContext>(new HierarchicalLifetimeManager());
            // AddNewExtension creates BaseFactory<QUAMELIOContext> and runs its Initialize at once
            // on this same container, so it sees the context registration above but none of those
            // below. Unity keeps only the last registration for a given type and name, so any
            // mapping below that repeats one made by the base factory replaces it. Moving this
            // call further down would reverse which one wins.
            this.Container.AddNewExtension<BaseFactory<QUAMELIOContext>>();

            #region DAO

            #region Event

            // Registering the concrete class with no interface lets callers resolve EventOpenedDAO
            // directly. VirtualMethodInterceptor makes Unity build a generated subclass that
            // overrides the virtual methods, so only virtual members run through the policy
            // pipeline. Because the overrides sit on the object itself, a virtual method the DAO
            // calls on itself is intercepted too. The class must stay public and unsealed for the
            // subclass to be generated, and the returned object is still assignable to
            // EventOpenedDAO.
            this.Container.RegisterType<EventOpenedDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            // Every DAO in this section repeats the same three options. Without the lifetime
            // manager Unity would create a new instance on each resolve, and without the
            // interceptor the DAO's calls would fall outside policy injection, so a new DAO needs
            // all three.
            this.Container.RegisterType<EventDWDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<EventSelfDWDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<EventItemDWDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<EventItemClosedDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<EventItemOpenedDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<EventSelfClosedDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<EventSelfOpenedDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            // PolicyInjectionBehavior runs only the call handlers of policies whose matching rules
            // accept the called member. The one policy added at the end of this method matches by
            // namespace, so it reaches a DAO only if the DAO's class lies in the rules namespace
            // it names.
            this.Container.RegisterType<EventConfigDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<EventConditionDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            #endregion

            #region Category

            // Within one child container, resolving CategoryOpenedDAO twice, or having two objects
            // depend on it, yields one shared instance, because the lifetime is tracked per child
            // container.
            this.Container.RegisterType<CategoryOpenedDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<CategoryClosedDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<CategoryTypeDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<ServiceTypeDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<ServiceBagDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<ServiceAccountingDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<ServiceAccountingDetailDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<CategoryFieldDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<CategoryTimeDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            #endregion

            #region Cost

            // Unity could build these concrete classes even without a registration, but it would
            // then create them transient and without interception. Leaving a DAO out of this list
            // therefore changes both its sharing and its handling without raising any error.
            this.Container.RegisterType<CostModelDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<CostModelDetailDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            #endregion

            #region Mail

            // Each registration in this section is keyed by its concrete type with no name.
            // Registering the same DAO again, here or in an extension added later, replaces this
            // mapping rather than adding a second one.
            this.Container.RegisterType<MailConfigDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<MailFilterDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<MailLogDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<MailScriptDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            #endregion

            #region Metric

            this.Container.RegisterType<MetricDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<MetricDataDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            #endregion

            #region Sla

            // The order of these registrations does not affect resolution, because each one has
            // its own concrete type; the regions only group them.
            this.Container.RegisterType<SlaOpenedDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<SlaClosedDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<SlaAllDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<SlaCompanyDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<SlaUserDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<SlaGroupDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<SlaCiDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<SlaMetricOpenedDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<SlaMetricClosedDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            #endregion

            #region Item

            this.Container.RegisterType<ItemTemplateDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<ViewDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<ViewSelectDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<ViewWhereDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<ItemOpenedDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<ItemDWDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<ItemSelfOpenedDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<ItemSelfClosedDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<ItemSelfDWDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<ItemAccountingDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<ItemOpenedInfoDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<ItemAllInfoDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<ItemClosedInfoDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<ItemIdsDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<ItemLoadDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            #endregion

            #region Service

            this.Container.RegisterType<ServiceOpenedDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<ServiceDWDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<ServiceSelfDWDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<ServiceSelfOpenedDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<ServiceSelfClosedDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<ServiceStageOpenedDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            this.Container.RegisterType<ServiceStageClosedDAO>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());

            #endregion
            #endregion

            #region Rules

            // An interface mapping with InterfaceInterceptor returns a generated proxy that
            // implements IEvents and forwards to an inner Events. Only calls made through the
            // interface pass the handlers: a method Events calls on itself skips them, and the
            // resolved object cannot be cast to Events. The injection member from
            // FactoryUtil.GeInjectionConstructor, typed with QUAMELIOContext and Events, is
            // applied when Unity constructs the Events instance.
            this.Container.RegisterType<IEvents, Events>(
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Events>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            // The Sla class is mapped here as ISla and, further down, as IApprovable under three
            // names and as ISearchable. A change to its constructor therefore affects all of those
            // lookups.
            this.Container.RegisterType<ISla, Sla>(
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Sla>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            // Category gets no FactoryUtil injection member, so Unity picks its constructor by its
            // default rule: the one marked with InjectionConstructor, otherwise the one with the
            // most parameters. The same holds for CostModels, Mail, Metrics, ItemTemplate and View
            // below.
            this.Container.RegisterType<ICategory, Category>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<ICostModels, CostModels>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<ICompanies, Companies>(
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Companies>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            // The interface is written with its full name because both imported interface
            // namespaces are in scope. A bare IMail binds to whichever of them declares it, and
            // does not compile if both do.
            this.Container.RegisterType<Renlaza.QUAMELIO.Interfaces.IMail, Mail>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IMetrics, Metrics>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IItemTemplate, ItemTemplate>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IView, View>(
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            // This is the unnamed mapping, used by Resolve<IItems>() with no name. The named
            // IEvaluable, IApprovable, IRelationable and IHistoriable registrations of Items below
            // are separate keys and do not change it.
            this.Container.RegisterType<IItems, Items>(
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            // ItemImport is mapped only under IItemImport; no named lookup below refers to it, so
            // it is reached only through this interface.
            this.Container.RegisterType<IItemImport, ItemImport>(
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, ItemImport>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            // Service is registered here, under the Service name for IEvaluable, IApprovable and
            // IHistoriable, and as ISearchable by class name. It is the only class besides Items
            // that is mapped for evaluation.
            this.Container.RegisterType<IService, Service>(
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Service>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            // Historial y contratos de la plataforma con el contexto de la mesa: escriben en la transaccion de sus reglas
            this.Container.RegisterType<IHistory, ASMS.Business.Rules.History>(
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, ASMS.Business.Rules.History>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            // The relative name ASMS.Business.Rules.Contract resolves through the enclosing
            // Renlaza namespace to Renlaza.ASMS.Business.Rules.Contract, the same way as the
            // History mapping above. That namespace differs from the one named by the policy at
            // the end of this method, so that policy does not match these methods by their
            // implementing class.
            this.Container.RegisterType<IContract, ASMS.Business.Rules.Contract>(
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, ASMS.Business.Rules.Contract>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            #endregion

            #region Rule for type

            // Named registrations let a caller choose an implementation by record type at run
            // time. The name is the enum member's name: RenlazaType.Incident.ToString() gives
            // "Incident", and Resolve<IEvaluable>("Incident") returns an intercepted Items. A
            // RenlazaType with no IEvaluable name here, such as Event, cannot be resolved this
            // way, because Unity cannot build an interface and throws ResolutionFailedException.
            // ResolveAll<IEvaluable>() returns one instance per named registration.
            this.Container.RegisterType<IEvaluable, Items>(
                RenlazaType.Incident.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            // Eight names are registered for IEvaluable: Incident, Request, Change, Problem, Task,
            // BuildIncident and KnowledgeData go to Items, and Service goes to Service. Renaming
            // an enum member changes its key, so the name used at registration and the one used at
            // lookup must come from the same enum.
            this.Container.RegisterType<IEvaluable, Items>(
                RenlazaType.Request.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IEvaluable, Items>(
                RenlazaType.Change.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IEvaluable, Items>(
                RenlazaType.Problem.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IEvaluable, Items>(
                RenlazaType.Task.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IEvaluable, Items>(
                RenlazaType.BuildIncident.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IEvaluable, Items>(
                RenlazaType.KnowledgeData.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IEvaluable, Service>(
                RenlazaType.Service.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Service>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            // IApprovable also has eight names, but a different set: Change, Problem, Task and
            // BuildIncident map to Items, Service maps to Service, and ServiceTime, Sla and Ola
            // map to Sla. Incident, Request and KnowledgeData are evaluable yet have no
            // IApprovable mapping, so resolving IApprovable with one of those names fails.
            this.Container.RegisterType<IApprovable, Items>(
                RenlazaType.Change.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IApprovable, Items>(
                RenlazaType.Problem.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IApprovable, Items>(
                RenlazaType.Task.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IApprovable, Items>(
                RenlazaType.BuildIncident.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IApprovable, Service>(
                RenlazaType.Service.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Service>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            // ServiceTime, Sla and Ola appear only as IApprovable names, and all three give an Sla
            // instance, so approval for these types is handled by one class whichever name is
            // used.
            this.Container.RegisterType<IApprovable, Sla>(
                RenlazaType.ServiceTime.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Sla>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IApprovable, Sla>(
                RenlazaType.Sla.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Sla>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IApprovable, Sla>(
                RenlazaType.Ola.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Sla>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            // ISearchable is keyed by each class's namespace-qualified name rather than by a
            // RenlazaType name, with four registrations: Category, Events, Service and Sla. A
            // caller must pass the same full name, for example typeof(Sla).FullName. Renaming or
            // moving one of these classes changes its key, and a caller that writes the string out
            // by hand would no longer find it.
            this.Container.RegisterType<ISearchable, Category>(
                 typeof(Category).FullName,
                new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<ISearchable, Events>(
                typeof(Events).FullName,
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Events>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<ISearchable, Service>(
                   typeof(Service).FullName,
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Service>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<ISearchable, Sla>(
                typeof(Sla).FullName,
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Sla>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            // IRelationable covers eight names: Event goes to Events, and the seven item types
            // from Incident through KnowledgeData go to Items. Service, which is registered for
            // evaluation, approval and history, has no IRelationable mapping.
            this.Container.RegisterType<IRelationable, Events>(
                RenlazaType.Event.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Events>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            // Each named registration in these groups carries its own copy of the lifetime,
            // constructor and interception options. A new record type therefore needs a full entry
            // under every interface it should support.
            this.Container.RegisterType<IRelationable, Items>(
                RenlazaType.Incident.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IRelationable, Items>(
              RenlazaType.Request.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IRelationable, Items>(
                RenlazaType.Change.ToString(),
                new HierarchicalLifetimeManager(),
               FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IRelationable, Items>(
                 RenlazaType.Problem.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IRelationable, Items>(
                RenlazaType.Task.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IRelationable, Items>(
                RenlazaType.BuildIncident.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IRelationable, Items>(
                RenlazaType.KnowledgeData.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            // IHistoriable has the widest set, with nine names: Event goes to Events, the seven
            // item types go to Items, and Service goes to Service.
            this.Container.RegisterType<IHistoriable, Events>(
                RenlazaType.Event.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Events>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IHistoriable, Items>(
                RenlazaType.Incident.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IHistoriable, Items>(
                RenlazaType.Request.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IHistoriable, Items>(
                RenlazaType.Change.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IHistoriable, Items>(
                RenlazaType.Problem.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IHistoriable, Items>(
                RenlazaType.Task.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IHistoriable, Items>(
                RenlazaType.BuildIncident.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            this.Container.RegisterType<IHistoriable, Items>(
                RenlazaType.KnowledgeData.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            // Event is served by Events only through IRelationable and IHistoriable; it has no
            // IEvaluable or IApprovable name.
            this.Container.RegisterType<IHistoriable, Service>(
                RenlazaType.Service.ToString(),
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Service>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());

            #endregion

            #region Exceptions section

            // Configure<Interception>() returns the Interception extension already in the
            // container, so that extension must be present by the time this runs; without it the
            // call yields null and the chain fails. The NamespaceMatchingRule gets a name with no
            // trailing wildcard, so it matches members declared exactly in
            // Renlaza.QUAMELIO.Business.Rules and not in its sub-namespaces. Each matched call
            // goes through a UTCCallHandler built with PolicyType.Business. Adding the policy
            // after the registrations is enough, because policies are looked up when an
            // intercepted object is resolved.
            this.Container
                .Configure<Interception>()
                .AddPolicy("UTC.QUAMELIO.Business.Rules")
                .AddMatchingRule<NamespaceMatchingRule>(
                    new InjectionConstructor("Renlaza.QUAMELIO.Business.Rules"))
                .AddCallHandler<UTCCallHandler>(
                    new InjectionConstructor(PolicyType.Business));

            #endregion
        }
    }
}
