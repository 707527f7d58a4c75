// Stands in for Unity 2-4 Interception's VirtualMethodInvocation/InterfaceMethodInvocation: the Castle call
// as IMethodInvocation (Arguments is Castle's own array, so changes reach the target).
using System.Reflection;
using Castle.DynamicProxy;

namespace Microsoft.Practices.Unity.InterceptionExtension
{
    internal class MethodInvocation : IMethodInvocation
    {
        private readonly IInvocation invocation;

        public MethodInvocation(IInvocation invocation)
        {
            this.invocation = invocation;
        }

        public object Target => invocation.InvocationTarget;

        public MethodBase MethodBase => invocation.MethodInvocationTarget;

        public object[] Arguments => invocation.Arguments;
    }
}
