// Stands in for Unity 2-4 Interception's HandlerAttribute: placed on a method of a registered class, it creates
// the handler that runs around each intercepted call of that method.
using System;
using Unity;

namespace Microsoft.Practices.Unity.InterceptionExtension
{
    public abstract class HandlerAttribute : Attribute
    {
        public abstract ICallHandler CreateHandler(IUnityContainer container);
    }
}
