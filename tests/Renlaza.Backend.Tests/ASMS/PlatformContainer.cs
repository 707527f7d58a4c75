using System;
using System.Linq;
using Microsoft.Practices.Unity.InterceptionExtension;
using Renlaza.ASMS.Business.Rules;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Interfaces;
using Renlaza.ASMS.Util;
using Unity;
using Unity.Lifetime;

namespace Renlaza.Backend.Tests.ASMS
{
    /// <summary>
    /// The platform's DAOs and business rules as the factories join them: one BaseContext, DAOs registered under the
    /// context's name, rules built with FactoryUtil's constructor and intercepted. Outside services (Renlaza.Common's
    /// user accounts, audit, settings) are given by each test where a job reaches them.
    /// </summary>
    internal static class PlatformContainer
    {
        private const string Name = nameof(BaseContext);

        public static IUnityContainer Create()
        {
            var container = new UnityContainer();
            container.AddNewExtension<Interception>();
            container.RegisterType<BaseContext>(new HierarchicalLifetimeManager());
            foreach (var dao in typeof(BaseContext).Assembly.GetTypes().Where(t => !t.IsAbstract && t.Namespace == "Renlaza.ASMS.Data.Access"
                && t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(BaseDAO<,>)
                && t.BaseType.GetGenericArguments()[1] == typeof(BaseContext)))
            {
                container.RegisterType(dao, Name, new HierarchicalLifetimeManager());
            }
            Rule<IUser, User>(container);
            Rule<IFields, Fields>(container);
            Rule<IRoles, Roles>(container);
            Rule<ICalendar, Calendar>(container);
            Rule<IGroup, Group>(container);
            Rule<IShifts, Shifts>(container);
            Rule<ISetting, Setting>(container);
            Rule<IFolders, Folders>(container);
            Rule<ITemplates, Templates>(container);
            Rule<IProfiles, Profiles>(container);
            Rule<IContract, Contract>(container);
            Rule<IHistory, History>(container);
            Rule<ISurvey, Survey>(container);
            Rule<IAuthentication, Authentication>(container);
            Rule<IRelationType, RelationTypes>(container);
            Rule<IRule, Rule>(container);
            Rule<IRouting, Routing>(container);
            return container;
        }

        public static T Resolve<T>(this IUnityContainer container) => container.Resolve<T>(Name);

        private static void Rule<TInterface, TClass>(IUnityContainer container) where TClass : TInterface
        {
            container.RegisterType<TInterface, TClass>(Name, new HierarchicalLifetimeManager(), FactoryUtil.GeInjectionConstructor<BaseContext, TClass>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<InterfaceInterceptor>());
        }
    }
}
