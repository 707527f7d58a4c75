using System;
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Factories;
using Unity;
using Unity.Extension;

namespace Renlaza.Backend.Tests
{
    /// <summary>
    /// Parts' factories added to a container as the task service adds them (after ASMSFactory).
    /// </summary>
    public static class Registrations
    {
        /// <summary>The task service's container: ASMSFactory, then the parts' factories.</summary>
        public static IUnityContainer Container(params UnityContainerExtension[] factories)
        {
            IUnityContainer container = new UnityContainer();
            // ASMSFactory goes first and the parts' factories follow in the given order, as in the
            // task service.
            container.AddExtension(new ASMSFactory());
            foreach (var factory in factories)
            {
                container.AddExtension(factory);
            }
            return container;
        }

        /// <summary>
        /// Resolves, in a child container, each registration the factory makes: its part's classes (namespace
        /// <paramref name="part"/>) and the platform classes it registers under its context's name.
        /// </summary>
        /// <returns>The registrations that do not resolve, with why</returns>
        public static List<string> Unresolved(UnityContainerExtension factory, string part, string context)
        {
            var container = Container(factory);
            // Resolution happens in a child container.
            var scope = container.CreateChildContainer();
            var failed = new List<string>();
            // Only the part's own classes and the platform classes registered under the context's
            // name are checked.
            foreach (var registration in container.Registrations.Where(x => x.MappedToType.Namespace.StartsWith(part) || x.Name == context))
            {
                // Each failure is collected instead of thrown, so one call reports every
                // unresolved registration.
                try
                {
                    scope.Resolve(registration.RegisteredType, registration.Name);
                }
                catch (Exception ex)
                {
                    // The innermost exception's message names the cause beneath the container's
                    // wrapping.
                    failed.Add(registration.RegisteredType.Name + " " + registration.Name + ": " + ex.GetBaseException().Message);
                }
            }
            return failed;
        }
    }
}
