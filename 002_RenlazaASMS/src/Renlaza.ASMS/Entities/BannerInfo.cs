using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Representa el <see cref="BannerInfo" >banner</see>
    /// </summary>
    [Serializable]
    public class BannerInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BannerInfo"/> class.
        /// </summary>
        public BannerInfo()
        {
        }

        /// <summary>
        /// Obtiene o establece el Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Obtiene o establece la Descripcion
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Obtiene o establece el Nombre
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Obtiene o establece el identificador del proyecto
        /// </summary>
        public int? ProjectId { get; set; }

        /// <summary>
        /// Obtiene o establece el texto del banner
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Obtiene o establece la estado del banner
        /// </summary>
        public int Active { get; set; }
    }
}
