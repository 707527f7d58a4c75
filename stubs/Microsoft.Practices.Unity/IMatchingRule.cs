// Stands in for Unity 2-4 Interception's IMatchingRule: decides whether a policy applies to a called method.
using System.Reflection;

namespace Microsoft.Practices.Unity.InterceptionExtension
{
    public interface IMatchingRule
    {
        bool Matches(MethodBase member);
    }
}
