// Stands in for Unity 2-4 Interception's ICallHandler, reduced: a handler gets the call and getNext (runs the
// next handler, at the end the target) and gives back the return value, or throws the exception.
using System;

namespace Microsoft.Practices.Unity.InterceptionExtension
{
    public interface ICallHandler
    {
        object Invoke(IMethodInvocation input, Func<object> getNext);
    }
}
