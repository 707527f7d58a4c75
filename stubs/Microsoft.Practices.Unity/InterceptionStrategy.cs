// Stands in for Unity 2-4 Interception's instance/type interception strategies, on Unity 5.11.10's build
// pipeline: Interceptor<VirtualMethodInterceptor> builds a Castle class proxy type instead of the class
// (Unity still injects its constructor: the proxy's constructors are the class's with IInterceptor[] first);
// Interceptor<InterfaceInterceptor> wraps the built object in a Castle interface proxy of the registered
// interface. Runs before the lifetime manager keeps the object, so the proxy is what is kept.
using System;
using System.Linq;
using Castle.DynamicProxy;
using Unity;
using Unity.Builder;
using Unity.Injection;
using Unity.Registration;
using Unity.Strategies;

namespace Microsoft.Practices.Unity.InterceptionExtension
{
    internal class InterceptionStrategy : BuilderStrategy
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();

        private readonly IInterceptor interceptor;

        public InterceptionStrategy(IInterceptor interceptor)
        {
            this.interceptor = interceptor;
        }

        public override bool RequiredToBuildType(IUnityContainer container, Type type, InternalRegistration registration, params InjectionMember[] injectionMembers)
        {
            return injectionMembers != null && injectionMembers.Any(m => m is InterceptionBehavior<PolicyInjectionBehavior>);
        }

        public override void PreBuildUp(ref BuilderContext context)
        {
            if (Has<Interceptor<VirtualMethodInterceptor>>(ref context))
                context.Type = Generator.ProxyBuilder.CreateClassProxyType(context.Type, Type.EmptyTypes, ProxyGenerationOptions.Default);
        }

        public override void PostBuildUp(ref BuilderContext context)
        {
            if (Has<Interceptor<InterfaceInterceptor>>(ref context))
                context.Existing = Generator.CreateInterfaceProxyWithTarget(context.RegistrationType, context.Existing, interceptor);
        }

        private static bool Has<TMember>(ref BuilderContext context)
        {
            return ((InternalRegistration)context.Registration).InjectionMembers.Any(m => m is TMember);
        }
    }
}
