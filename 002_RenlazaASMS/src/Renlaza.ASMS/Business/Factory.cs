/*
 * Resolves types from a Unity container picked on each access: inside an HTTP request it uses the
 * container stored in that request's Items, otherwise the application-wide container held by the
 * application instance.
 */
using System;
using Microsoft.Practices.Unity;

namespace Renlaza.ASMS.Business
{
    public class Factory
    {
        /// <summary>
        /// The container key
        /// </summary>
        private static readonly string ContainerKey = string.Format("{0}.Container", typeof(System.Web.HttpContext).FullName);

        /// <summary>
        /// Gets the container.
        /// </summary>
        /// <value>The container.</value>
        private static IUnityContainer Container
        {
            get
            {
                if (System.Web.HttpContext.Current != null)
                {
                    // If the current request holds nothing under ContainerKey, null is returned;
                    // there is no fall back to the application container in that case.
                    if (!System.Web.HttpContext.Current.Items.Contains(ContainerKey))
                    {
                        return null;
                    }
                    return System.Web.HttpContext.Current.Items[ContainerKey] as IUnityContainer;
                }
                return ((Renlaza.Common.Infraestructure.ApplicationInstance)Renlaza.Common.Infraestructure.ApplicationContext.Instance).ApplicationContainer;
            }
        }

        public static T Resolve<T>()
        {
            return Container.Resolve<T>();
        }
    }
}
