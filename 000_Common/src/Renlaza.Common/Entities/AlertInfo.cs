namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Alerta generada por una regla
    /// </summary>
    public class AlertInfo
    {
        /// <summary>
        /// Identificador
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Categoria
        /// </summary>
        public int CategoryId { get; set; }

        /// <summary>
        /// Elemento que genera la alerta
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// Titulo
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Descripcion
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Detalle
        /// </summary>
        public string Detail { get; set; }

        /// <summary>
        /// Severidad
        /// </summary>
        public AlertSeverityCode Severity { get; set; }

        /// <summary>
        /// Estado
        /// </summary>
        public AlertStatusCode Status { get; set; }
    }
}
