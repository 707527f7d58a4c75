using System.Linq;
using Microsoft.Practices.Unity.InterceptionExtension;
using Renlaza.ASMS.Business.Rules;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Interfaces;
using Unity;
using Unity.Lifetime;

namespace Renlaza.Backend.Tests.ASMS
{
    /// <summary>
    /// The platform's DAOs and business rules joined as the ASMS factory joins them (default registrations): one
    /// BaseContext, the DAOs, the rules built by the container and intercepted. Outside services (Renlaza.Common's
    /// user accounts, audit, settings, rule engine) are given by each test where a job reaches them.
    /// </summary>
    internal static class PlatformContainer
    {
        public static IUnityContainer Create()
        {
            var container = new UnityContainer();
            container.AddNewExtension<Interception>();
            container.RegisterType<BaseContext>(new HierarchicalLifetimeManager());
            foreach (var dao in typeof(BaseContext).Assembly.GetTypes().Where(t => !t.IsAbstract && t.Namespace == "Renlaza.ASMS.Data.Access"
                && t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(BaseDAO<,>)
                && t.BaseType.GetGenericArguments()[1] == typeof(BaseContext)))
            {
                container.RegisterType(dao, new HierarchicalLifetimeManager());
            }
            Rule<IAuthentication, Authentication>(container);
            Rule<ICalendar, Calendar>(container);
            Rule<IContract, Contract>(container);
            Rule<IFields, Fields>(container);
            Rule<IFolders, Folders>(container);
            Rule<IGroup, Group>(container);
            Rule<IHistory, History>(container);
            Rule<IProfiles, Profiles>(container);
            Rule<IRelationType, RelationTypes>(container);
            Rule<IRoles, Roles>(container);
            Rule<IRouting, Routing>(container);
            Rule<IRule, Rule>(container);
            Rule<ISetting, Setting>(container);
            Rule<IShifts, Shifts>(container);
            Rule<ISurvey, Survey>(container);
            Rule<ITemplates, Templates>(container);
            Rule<IUser, User>(container);
            return container;
        }

        private static void Rule<TInterface, TClass>(IUnityContainer container) where TClass : TInterface
        {
            container.RegisterType<TInterface, TClass>(new HierarchicalLifetimeManager(),
                new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<InterfaceInterceptor>());
        }
    }
}
