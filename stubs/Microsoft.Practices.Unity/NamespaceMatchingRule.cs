// Stands in for Unity 2-4 Interception's NamespaceMatchingRule: matches the methods of the types declared in
// one namespace (exact name, as the factories pass it).
using System.Reflection;

namespace Microsoft.Practices.Unity.InterceptionExtension
{
    public class NamespaceMatchingRule : IMatchingRule
    {
        private readonly string namespaceName;

        public NamespaceMatchingRule(string namespaceName)
        {
            this.namespaceName = namespaceName;
        }

        public bool Matches(MethodBase member)
        {
            return member.DeclaringType != null && member.DeclaringType.Namespace == namespaceName;
        }
    }
}
