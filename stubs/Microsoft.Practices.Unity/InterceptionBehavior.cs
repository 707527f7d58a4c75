// Stands in for Unity 2-4 Interception's InterceptionBehavior<TBehavior>: a registration marker read by
// the Interception extension (InterceptionStrategy); it adds no policy of its own.
using Unity.Injection;

namespace Microsoft.Practices.Unity.InterceptionExtension
{
    public class InterceptionBehavior<TBehavior> : InjectionMember
    {
    }
}
