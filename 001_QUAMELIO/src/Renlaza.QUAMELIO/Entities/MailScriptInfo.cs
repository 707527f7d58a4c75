using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Configuracion script
    /// </summary>
    [Serializable]
    public class MailScriptInfo
    {
        /// <summary>
        /// Id del script
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre del script
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Descripcion del script
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Fecha del script
        /// </summary>
        public DateTime? Created { get; set; }

        /// <summary>
        /// id del proyecto
        /// </summary>
        public int? ProjectId { get; set; }

        /// <summary>
        /// tipo del item
        /// </summary>
        public RenlazaType Type { get; set; }

        /// <summary>
        /// id de la categoria
        /// </summary>
        public int? CategoryId { get; set; }

        /// <summary>
        /// nombre de la categoria
        /// </summary>
        public string CategoryName { get; set; }

        /// <summary>
        /// id del servicio
        /// </summary>
        public int? ServiceId { get; set; }

        /// <summary>
        /// nombre del servicio
        /// </summary>
        public string ServiceName { get; set; }

        /// <summary>
        /// id del cliente
        /// </summary>
        public int? CustomerId { get; set; }

        /// <summary>
        /// nombre del cliente
        /// </summary>
        public string CustomerName { get; set; }

        /// <summary>
        /// id del autor
        /// </summary>
        public int? AuthorId { get; set; }

        /// <summary>
        /// nombre del autor 
        /// </summary>
        public string AuthorName { get; set; }

        /// <summary>
        /// id del estado
        /// </summary>
        public int? StatusId { get; set; }

        /// <summary>
        /// nombre del estado
        /// </summary>
        public string StatusName { get; set; }

        /// <summary>
        /// id de la urgencia
        /// </summary>
        public int? UrgencyId { get; set; }

        /// <summary>
        /// nombre de la urgencia
        /// </summary>
        public string UrgencyName { get; set; }

        /// <summary>
        /// id del tipo de registro
        /// </summary>
        public int? RegistryTypeId { get; set; }
    }
}
