// Stands in for Unity 2-4 Interception's instance/type interception strategies, on Unity 5.11.10's build
// pipeline: Interceptor<VirtualMethodInterceptor> builds a Castle class proxy type instead of the class
// (Unity still injects its constructor: the proxy's constructors are the class's with IInterceptor[] first);
// with an InjectionConstructor (whose values are Types to resolve or plain values) the class proxy is created here
// with them; Interceptor<InterfaceInterceptor> wraps the built object in a Castle interface proxy of the registered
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
            if (!Has<Interceptor<VirtualMethodInterceptor>>(ref context))
                return;
            var constructor = ((InternalRegistration)context.Registration).InjectionMembers.OfType<InjectionConstructor>().FirstOrDefault();
            if (constructor == null)
            {
                context.Type = Generator.ProxyBuilder.CreateClassProxyType(context.Type, Type.EmptyTypes, ProxyGenerationOptions.Default);
                return;
            }
            // Unity 5.11 fija al registrar el constructor de un InjectionConstructor (el de la clase, no el del proxy):
            // el proxy se crea aqui con sus valores (un Type se resuelve sin nombre, como hace Unity).
            var arguments = new object[constructor.Data.Length];
            for (var i = 0; i < arguments.Length; i++)
                arguments[i] = constructor.Data[i] is Type type ? context.Resolve(type, null) : constructor.Data[i];
            context.Existing = Generator.CreateClassProxy(context.Type, arguments, interceptor);
            context.BuildComplete = true;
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
