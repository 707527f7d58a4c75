// Stands in for Unity 2-4 Interception's VirtualMethodInterceptor: only used as the type argument of
// Interceptor<VirtualMethodInterceptor> (the resolved object is a subclass overriding the virtual methods).
namespace Microsoft.Practices.Unity.InterceptionExtension
{
    public class VirtualMethodInterceptor
    {
    }
}
