using System;

namespace Renlaza.ASS.Entities
{
    /// <summary>
    /// Entidad que representa la info de los valores de un rating
    /// </summary>
    [Serializable]
    public class RatingValuesInfo
    {
        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public RatingValuesInfo()
        {
        }

        /// <summary>
        /// Numero de ratings de importancia 1
        /// </summary>
        public int Rating1Count { get; set; }

        /// <summary>
        /// Numero de ratings de importancia 2
        /// </summary>
        public int Rating2Count { get; set; }

        /// <summary>
        /// Numero de ratings de importancia 3
        /// </summary>
        public int Rating3Count { get; set; }

        /// <summary>
        /// Numero de ratings de importancia 4
        /// </summary>
        public int Rating4Count { get; set; }

        /// <summary>
        /// Numero de ratings de importancia 5
        /// </summary>
        public int Rating5Count { get; set; }

        /// <summary>
        /// Promedio de la importancia de un rating en un articulo
        /// </summary>
        public double AvgRating { get; set; }

        /// <summary>
        /// Numero total de ratings de un articulo
        /// </summary>
        public int RatingCount { get; set; }
    }
}
