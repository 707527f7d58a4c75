// Stands in for Unity 2-4 Interception's PolicyInjectionBehavior: only used as the type argument of
// InterceptionBehavior<PolicyInjectionBehavior> (run the handlers of the policies and handler attributes).
namespace Microsoft.Practices.Unity.InterceptionExtension
{
    public class PolicyInjectionBehavior
    {
    }
}
