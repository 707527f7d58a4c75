using System;

namespace Renlaza.ASS.Entities
{
    /// <summary>
    /// Entidad que representa la info de las palabras clave
    /// </summary>
    [Serializable]
    public class KeywordInfo
    {
        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public KeywordInfo()
        {
        }

        public int Id { get; set; }

        public string Word { get; set; }

        public int ArticleId { get; set; }

        /// <summary>
        /// Nullable here, unlike the non-null int Public on ArticleInfo.
        /// </summary>
        public int? Public { get; set; }

        /// <summary>
        /// Relevance is a non-null int, so it defaults to 0 when not set.
        /// </summary>
        public int Relevance { get; set; }

        public DateTime? Lru { get; set; }
    }
}
