using System;

namespace Renlaza.ASS.Entities
{
    /// <summary>
    /// Entidad que representa la info de un favoritos
    /// </summary>
    [Serializable]
    public class FavoriteInfo
    {
        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public FavoriteInfo()
        {
        }

        /// <summary>
        /// There is no Id property, so Entity Framework finds no key by convention; the key must
        /// come from FavoriteMapper.
        /// </summary>
        public int UserId { get; set; }

        public int ArticleId { get; set; }
    }
}
