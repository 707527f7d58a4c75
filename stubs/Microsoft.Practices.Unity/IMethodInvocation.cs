// Stands in for Unity 2-4 Interception's IMethodInvocation, reduced: the intercepted call as a handler sees it.
// Changing an element of Arguments changes the argument the target receives.
using System.Reflection;

namespace Microsoft.Practices.Unity.InterceptionExtension
{
    public interface IMethodInvocation
    {
        object Target { get; }

        MethodBase MethodBase { get; }

        object[] Arguments { get; }
    }
}
