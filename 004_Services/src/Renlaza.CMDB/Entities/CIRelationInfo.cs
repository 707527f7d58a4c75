namespace Renlaza.CMDB.Entities
{
    /// <summary>
    /// Entidad CMDB
    /// </summary>
    public class CIRelationInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CIRelationInfo"/> class.
        /// </summary>
        public CIRelationInfo()
        {
        }

        /// <summary>
        /// Obtiene o establece el identificador.
        /// </summary>
        /// <value>El identificador.</value>
        public int Id { get; set; }

        /// <summary>
        /// Obtiene o establece el identificador del tipo.
        /// </summary>
        /// <value>El identificador del tipo.</value>
        public int TypeId { get; set; }

        /// <summary>
        /// Obtiene o establece el cod fin.
        /// </summary>
        /// <value>El cod fin.</value>
        public int? CodFin { get; set; }

        /// <summary>
        /// Obtiene o establece el cod ini.
        /// </summary>
        /// <value>El cod ini.</value>
        public int? CodIni { get; set; }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        /// <value>The color.</value>
        public string Color { get; set; }
    }
}
