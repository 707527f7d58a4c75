using System;

namespace Renlaza.ASMS.Entities
{
    public class ProjectCompanyInfo
    {
        /// <summary>
        /// Identificador de la compañia
        /// </summary>
        public int CompanyId { get; set; }
        /// <summary>
        /// Identificador del proyecto
        /// </summary>
        public int? ProjectId { get; set; }
        /// <summary>
        /// tipo del elemento del flujo
        /// </summary>
        public RenlazaType? Type { get; set; }
        /// <summary>
        /// tipo del elemento del flujo en enteros
        /// </summary>
        public int? TypeId { get { return (int?)Type; } set { if (value != null) { Type = (RenlazaType)value; } } }
    }
}
