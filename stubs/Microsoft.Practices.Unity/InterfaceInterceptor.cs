// Stands in for Unity 2-4 Interception's InterfaceInterceptor: only used as the type argument of
// Interceptor<InterfaceInterceptor> (the resolved object is an interface proxy over the built target).
namespace Microsoft.Practices.Unity.InterceptionExtension
{
    public class InterfaceInterceptor
    {
    }
}
