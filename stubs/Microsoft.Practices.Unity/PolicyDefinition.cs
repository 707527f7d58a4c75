// Stands in for Unity 2-4 Interception's PolicyDefinition (fluent AddPolicy(..).AddMatchingRule<T>(..)
// .AddCallHandler<T>(..)): the rule and handler are built at once from the InjectionConstructor's values.
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Injection;

namespace Microsoft.Practices.Unity.InterceptionExtension
{
    public class PolicyDefinition
    {
        internal readonly List<IMatchingRule> MatchingRules = new List<IMatchingRule>();

        internal readonly List<ICallHandler> CallHandlers = new List<ICallHandler>();

        public PolicyDefinition AddMatchingRule<TMatchingRule>(params InjectionMember[] injectionMembers)
            where TMatchingRule : IMatchingRule
        {
            MatchingRules.Add((IMatchingRule)Create(typeof(TMatchingRule), injectionMembers));
            return this;
        }

        public PolicyDefinition AddCallHandler<TCallHandler>(params InjectionMember[] injectionMembers)
            where TCallHandler : ICallHandler
        {
            CallHandlers.Add((ICallHandler)Create(typeof(TCallHandler), injectionMembers));
            return this;
        }

        private static object Create(Type type, InjectionMember[] injectionMembers)
        {
            // Only the first InjectionConstructor's values reach the constructor, and other
            // injection members are ignored, unlike Unity, which builds the object through the
            // container.
            var constructor = injectionMembers.OfType<InjectionConstructor>().FirstOrDefault();
            return Activator.CreateInstance(type, constructor?.Data ?? new object[0]);
        }
    }
}
