// Stands in for Unity 2-4 Interception's Interception container extension: added with
// AddNewExtension<Interception>() BEFORE the intercepted registrations (Unity 5.11 fixes a registration's
// strategies when it is registered; adding it again is harmless: a container's instances share one interceptor)
// and reached with Configure<Interception>() to add policies. Registrations carrying
// InterceptionBehavior<PolicyInjectionBehavior> + Interceptor<..> then resolve to Castle DynamicProxy proxies.
using Castle.DynamicProxy;
using Unity;
using Unity.Builder;
using Unity.Extension;

namespace Microsoft.Practices.Unity.InterceptionExtension
{
    public class Interception : UnityContainerExtension
    {
        private PolicyInterceptor interceptor;

        protected override void Initialize()
        {
            if (Container.IsRegistered<IInterceptor>())
            {
                interceptor = (PolicyInterceptor)Container.Resolve<IInterceptor>();
                return;
            }
            interceptor = new PolicyInterceptor(Container);
            // Los proxies de clase lo reciben en su constructor (IInterceptor[]: los IInterceptor con nombre; el
            // registro sin nombre hace que Unity elija ese constructor y no el sin parametros que Castle agrega).
            Container.RegisterInstance<IInterceptor>(interceptor);
            Container.RegisterInstance<IInterceptor>(typeof(Interception).FullName, interceptor);
            Context.Strategies.Add(new InterceptionStrategy(interceptor), UnityBuildStage.PreCreation);
        }

        public PolicyDefinition AddPolicy(string policyName)
        {
            var policy = new PolicyDefinition();
            interceptor.Policies.Add(policy);
            return policy;
        }
    }
}
