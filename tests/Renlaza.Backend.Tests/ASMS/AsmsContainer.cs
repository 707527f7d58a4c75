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
    /// A container set up as the ASMS factory does for the rules under test: one BaseContext, the ASMS DAOs and
    /// rules registered under the context's name, rules built with FactoryUtil's constructor and intercepted.
    /// </summary>
    internal static class AsmsContainer
    {
        public const string Name = nameof(BaseContext);

        public static IUnityContainer Create()
        {
            var container = new UnityContainer();
            container.AddNewExtension<Interception>();
            container.RegisterType<BaseContext>(new HierarchicalLifetimeManager());
            var daos = typeof(BaseContext).Assembly.GetTypes().Where(t => !t.IsAbstract && t.Namespace == "Renlaza.ASMS.Data.Access"
                && t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(BaseDAO<,>)
                && t.BaseType.GetGenericArguments()[1] == typeof(BaseContext));
            foreach (var dao in daos)
            {
                container.RegisterType(dao, Name, new HierarchicalLifetimeManager());
            }
            Rule<IMatrix, Matrix>(container);
            Rule<ICalendar, Calendar>(container);
            Rule<IStatus, Status>(container);
            Rule<ITimes, Times>(container);
            Rule<IModel, Model>(container);
            Rule<ICostCenters, CostCenters>(container);
            Rule<IFiles, Files>(container);
            Rule<IFields, Fields>(container);
            Rule<IInterfaces, Renlaza.OBVERO.Business.Rules.Interfaces>(container);
            Rule<ITask, Task>(container);
            Rule<IModelProfiles, ModelProfiles>(container);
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
