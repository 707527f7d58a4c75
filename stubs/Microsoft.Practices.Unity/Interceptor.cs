// Stands in for Unity 2-4 Interception's Interceptor<TInterceptor>: a registration marker read by the
// Interception extension (InterceptionStrategy), TInterceptor being InterfaceInterceptor or VirtualMethodInterceptor.
using Unity.Injection;

namespace Microsoft.Practices.Unity.InterceptionExtension
{
    public class Interceptor<TInterceptor> : InjectionMember
    {
    }
}
