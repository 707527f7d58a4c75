using Renlaza.ASMS.Entities;

namespace Renlaza.ASS.Entities
{
    /// <summary>
    /// Tipos de elementos de la base de conocimiento, como tipos de elementos del flujo.
    /// </summary>
    public static class ItemType
    {
        /// <summary>
        /// Artículo.
        /// </summary>
        public const RenlazaType Article = RenlazaType.Article;
    }
}
