using Renlaza.ASMS.Factories;
using Unity;

namespace Renlaza.Backend.Tests.ASMS
{
    /// <summary>A container with the ASMS factory, as the task service and the front end set it up.</summary>
    internal static class AsmsContainer
    {
        public static IUnityContainer Create()
        {
            var container = new UnityContainer();
            container.AddExtension(new ASMSFactory());
            return container;
        }
    }
}
