using Renlaza.ASMS.Entities;

namespace Renlaza.ASS.Entities
{
    /// <summary>
    /// Tipos de los objetos que se guardan en las carpetas, como tipos de elementos del flujo.
    /// </summary>
    public static class ItemObjectType
    {
        /// <summary>
        /// Artículo.
        /// </summary>
        public const RenlazaType Article = RenlazaType.Article;
    }
}
