using System;

namespace Renlaza.ASS.Entities
{
    /// <summary>
    /// Entidad que representa la info de los resultados
    /// </summary>
    [Serializable]
    public class ResultsInfo
    {
        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public ResultsInfo()
        {
        }

        public int Id { get; set; }

        public string Word { get; set; }

        public int UserId { get; set; }

        /// <summary>
        /// FolderId and TypeId are optional, while ProjectId and UserId must always have a value.
        /// </summary>
        public int? FolderId { get; set; }

        public int ProjectId { get; set; }

        public int? TypeId { get; set; }

        /// <summary>
        /// First may be null, but Last is not nullable and defaults to DateTime.MinValue when not
        /// set.
        /// </summary>
        public DateTime? First { get; set; }

        public DateTime Last { get; set; }

        public string LastText { get; set; }

        public int Count { get; set; }
    }
}
