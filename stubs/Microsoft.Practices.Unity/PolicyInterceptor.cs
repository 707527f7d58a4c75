// Stands in for Unity 2-4 Interception's PolicyInjectionBehavior pipeline: the one Castle interceptor of a
// container's proxies. Each call runs, in order, the handlers of the HandlerAttributes on the called method of
// the target class, then those of the policies whose matching rules all match that method, then the target.
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.DynamicProxy;
using Unity;

namespace Microsoft.Practices.Unity.InterceptionExtension
{
    internal class PolicyInterceptor : IInterceptor
    {
        internal readonly List<PolicyDefinition> Policies = new List<PolicyDefinition>();

        private readonly IUnityContainer container;

        public PolicyInterceptor(IUnityContainer container)
        {
            this.container = container;
        }

        public void Intercept(IInvocation invocation)
        {
            var method = invocation.MethodInvocationTarget;
            var handlers = method.GetCustomAttributes(typeof(HandlerAttribute), true).Cast<HandlerAttribute>()
                .Select(a => a.CreateHandler(container))
                .Concat(Policies.Where(p => p.MatchingRules.Count > 0 && p.MatchingRules.All(r => r.Matches(method)))
                    .SelectMany(p => p.CallHandlers))
                .ToList();
            var result = Next(new MethodInvocation(invocation), handlers, 0, invocation)();
            // Un manejador que se traga la excepcion devuelve null: el proxy necesita el valor por defecto.
            if (result == null && method.ReturnType.IsValueType && method.ReturnType != typeof(void))
                result = Activator.CreateInstance(method.ReturnType);
            invocation.ReturnValue = result;
        }

        private static Func<object> Next(IMethodInvocation input, List<ICallHandler> handlers, int index, IInvocation invocation)
        {
            if (index < handlers.Count)
                return () => handlers[index].Invoke(input, Next(input, handlers, index + 1, invocation));
            return () =>
            {
                invocation.Proceed();
                return invocation.ReturnValue;
            };
        }
    }
}
