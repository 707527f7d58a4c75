using System;

namespace Renlaza.ASS.Entities
{
    /// <summary>
    /// Entidad que representa la info de un rating
    /// </summary>
    [Serializable]
    public class RatingInfo
    {
        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public RatingInfo()
        {
        }

        /// <summary>
        /// fecha que se realizo el rating
        /// </summary>
        public DateTime Created { get; set; }

        /// <summary>
        /// Valor de la calificacion del rating
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// id del articulo calificado
        /// </summary>
        public int ArticleId { get; set; }

        /// <summary>
        /// id del usuario que califica
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// comentario hecho desde el rating
        /// </summary>
        public string Comment { get; set; }
    }
}
