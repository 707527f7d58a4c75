/*
 * Unity container extension that wires the ASS module into a container when added: it registers
 * ASSContext, adds the BaseFactory extension typed to that context, registers the data access
 * classes and the Article business rules with policy injection, and finally adds an interception
 * policy for the Renlaza.ASS.Business.Rules namespace whose calls go through UTCCallHandler with
 * PolicyType.BusinessRules. Every registration uses HierarchicalLifetimeManager, so each container
 * or child container keeps one instance per registration, including one ASSContext.
 */
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Factories;
using Renlaza.ASMS.Interfaces;
using Renlaza.ASMS.Util;
using Renlaza.ASS.Business.Rules;
using Renlaza.ASS.Data.Access;
using Renlaza.ASS.Data.Context;
using Renlaza.ASS.Interfaces;
using Renlaza.Common.Exceptions;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.InterceptionExtension;

namespace Renlaza.ASS.Factories
{
    /// <summary>
    /// Registered with a container through AddNewExtension or AddExtension, after which Initialize
    /// runs against that container.
    /// </summary>
    public class ASSFactory: UnityContainerExtension
    {
        /// <summary>
        /// Unity calls this when the extension is added; Container is the container being
        /// configured.
        /// </summary>
        protected override void Initialize()
        {
            //Inicializar el contexto
            Container.RegisterType<ASSContext>(new HierarchicalLifetimeManager());

            // Inicializar nuevos factories
            Container.AddNewExtension<BaseFactory<ASSContext>>();

            #region DAO

            // DAOs are intercepted with VirtualMethodInterceptor, which resolves a generated
            // subclass of the concrete type, so only their virtual members can be intercepted; the
            // namespace policy at the end targets the business rules, not these Data.Access types.
            Container.RegisterType<ArticleOpenedDAO>(new HierarchicalLifetimeManager(),
               new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());

            Container.RegisterType<ArticleDWDAO>(new HierarchicalLifetimeManager(),
               new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());

            Container.RegisterType<ArticleSelfOpenedDAO>(new HierarchicalLifetimeManager(),
               new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());

            Container.RegisterType<ArticleSelfClosedDAO>(new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());

            Container.RegisterType<ArticleSelfDWDAO>(new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());

            Container.RegisterType<HitDAO>(new HierarchicalLifetimeManager(),
               new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());

            Container.RegisterType<RatingDAO>(new HierarchicalLifetimeManager(),
              new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());

            Container.RegisterType<FavoriteDAO>(new HierarchicalLifetimeManager(),
               new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());

            Container.RegisterType<KeywordDAO>(new HierarchicalLifetimeManager(),
              new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());

            Container.RegisterType<ResultsDAO>(new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<VirtualMethodInterceptor>());

            #endregion



            #region Articles

            //Rules
            Container.RegisterType<IArticle, Article>(new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<ASSContext, Article>(), 
                new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<InterfaceInterceptor>());

            // The same Article class is also registered under IApprovable, IRelationable,
            // IHistoriable and IEvaluable, each named "Article" through
            // nameof(RenlazaType.Article), so those interfaces must be resolved with that name
            // while IArticle uses the default registration. InterfaceInterceptor wraps the
            // returned interface, so interception applies to calls made through it.
            Container.RegisterType<IApprovable, Article>(
                nameof(RenlazaType.Article), new HierarchicalLifetimeManager(), 
                FactoryUtil.GeInjectionConstructor<ASSContext, Article>(), 
                new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<InterfaceInterceptor>());

            Container.RegisterType<IRelationable, Article>(
                nameof(RenlazaType.Article), new HierarchicalLifetimeManager(), 
                FactoryUtil.GeInjectionConstructor<ASSContext, Article>(), 
                new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<InterfaceInterceptor>());

            Container.RegisterType<IHistoriable, Article>(
               nameof(RenlazaType.Article), new HierarchicalLifetimeManager(), 
               FactoryUtil.GeInjectionConstructor<ASSContext, Article>(), 
               new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<InterfaceInterceptor>());

            Container.RegisterType<IEvaluable, Article>(
               nameof(RenlazaType.Article), new HierarchicalLifetimeManager(),
               FactoryUtil.GeInjectionConstructor<ASSContext, Article>(),
               new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<InterfaceInterceptor>());

            // ISearchable is keyed by typeof(Article).FullName instead of the RenlazaType name, so
            // it is resolved by the full type name string. Each rule registration passes the
            // constructor built by FactoryUtil.GeInjectionConstructor for ASSContext and Article.
            Container.RegisterType<ISearchable, Article>(
               typeof(Article).FullName, new HierarchicalLifetimeManager(),
               FactoryUtil.GeInjectionConstructor<ASSContext, Article>(),
               new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<InterfaceInterceptor>());

            #endregion

            //Interceptores
     
            Container.Configure<Interception>()

                //Excepciones de los metodos de las reglas del negocio
                .AddPolicy("UTC.ASS.Business.Rules").AddMatchingRule<NamespaceMatchingRule>( 
                    new InjectionConstructor("Renlaza.ASS.Business.Rules")).AddCallHandler<UTCCallHandler>(
                    new InjectionConstructor(PolicyType.BusinessRules));
        }
    }
}
