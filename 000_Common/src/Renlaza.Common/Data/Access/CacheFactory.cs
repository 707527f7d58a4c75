using System.Runtime.Caching;

namespace Renlaza.Common.Data.Access
{
    /// <summary>
    /// Cache de la aplicacion
    /// </summary>
    public static class CacheFactory
    {
        /// <summary>
        /// Cache en memoria del proceso
        /// </summary>
        public static ObjectCache Provider
        {
            get { return MemoryCache.Default; }
        }
    }
}
