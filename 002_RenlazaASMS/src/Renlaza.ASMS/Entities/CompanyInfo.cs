using System;
using System.Collections.Generic;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Empresa (cliente o proveedor) de los flujos.
    /// </summary>
    [Serializable]
    public class CompanyInfo
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="CompanyInfo"/>.
        /// </summary>
        public CompanyInfo()
        {
            Fields = new FieldDataList();
        }

        /// <summary>
        /// Identificador de la empresa.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre de la empresa.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Nombre del contacto.
        /// </summary>
        public string Contact { get; set; }

        /// <summary>
        /// Estado de la empresa (1 = activa).
        /// </summary>
        public int StatusId { get; set; }

        /// <summary>
        /// Indica si la empresa está activa.
        /// </summary>
        public bool isActive
        {
            get { return StatusId == 1; }
            set { StatusId = value ? 1 : 0; }
        }

        /// <summary>
        /// Dirección 1.
        /// </summary>
        public string Address1 { get; set; }

        /// <summary>
        /// Dirección 2.
        /// </summary>
        public string Address2 { get; set; }

        /// <summary>
        /// Dirección 3.
        /// </summary>
        public string Address3 { get; set; }

        /// <summary>
        /// Teléfono 1.
        /// </summary>
        public string Phone1 { get; set; }

        /// <summary>
        /// Teléfono 2.
        /// </summary>
        public string Phone2 { get; set; }

        /// <summary>
        /// Teléfono 3.
        /// </summary>
        public string Phone3 { get; set; }

        /// <summary>
        /// Extensión.
        /// </summary>
        public string Ext { get; set; }

        /// <summary>
        /// Número de fax.
        /// </summary>
        public string FaxNumber { get; set; }

        /// <summary>
        /// Teléfono móvil.
        /// </summary>
        public string Mobil { get; set; }

        /// <summary>
        /// Descripción de la empresa.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Correo electrónico.
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Sitio web.
        /// </summary>
        public string WebSiteURL { get; set; }

        /// <summary>
        /// Número de identificación tributaria.
        /// </summary>
        public string Nit { get; set; }

        /// <summary>
        /// Identificador del país (valor de catálogo).
        /// </summary>
        public int? CountryId { get; set; }

        /// <summary>
        /// Nombre del país.
        /// </summary>
        public string CountryName { get; set; }

        /// <summary>
        /// Identificador de la ciudad (valor de catálogo).
        /// </summary>
        public int? CityId { get; set; }

        /// <summary>
        /// Nombre de la ciudad.
        /// </summary>
        public string CityName { get; set; }

        /// <summary>
        /// Ubicación.
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// Fecha de creación.
        /// </summary>
        public DateTime? OpenedDate { get; set; }

        /// <summary>
        /// Fecha de modificación.
        /// </summary>
        public DateTime? ModifiedDate { get; set; }

        /// <summary>
        /// Identificador del usuario que la creó.
        /// </summary>
        public int AuthorId { get; set; }

        /// <summary>
        /// Nombre del usuario que la creó.
        /// </summary>
        public string AuthorName { get; set; }

        /// <summary>
        /// Identificador del usuario que la modificó.
        /// </summary>
        public int ModifierId { get; set; }

        /// <summary>
        /// Nombre del usuario que la modificó.
        /// </summary>
        public string ModifierName { get; set; }

        /// <summary>
        /// Campos adicionales de la empresa.
        /// </summary>
        public List<FieldDataInfo> Additionals
        {
            get { return Fields.Fields; }
            set { Fields.Fields = value; }
        }

        /// <summary>
        /// Lista de los campos adicionales.
        /// </summary>
        [System.Web.Script.Serialization.ScriptIgnore]
        public FieldDataList Fields { get; set; }
    }
}
