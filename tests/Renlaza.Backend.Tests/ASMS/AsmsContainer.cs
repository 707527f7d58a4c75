using Unity;

namespace Renlaza.Backend.Tests.ASMS
{
    /// <summary>A container with the ASMS factory, as the task service and the front end set it up.</summary>
    internal static class AsmsContainer
    {
        /// <summary>
        /// Every ASMS test takes its container from here, so a change applies to all of them.
        /// </summary>
        public static IUnityContainer Create() => Registrations.Container();
    }
}
