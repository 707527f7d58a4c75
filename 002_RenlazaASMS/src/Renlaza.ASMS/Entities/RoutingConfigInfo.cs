using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Clase que encapsula los datos de la tabla Enrutamientos_Configuraciones.
    /// </summary>
    [Serializable]
    public class RoutingConfigInfo
    {
        /// <summary>
        /// Id principal
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Id del Pool al que pertenece la configuración.
        /// </summary>
        public int RoutingId { get; set; }

        /// <summary>
        /// Id del proyecto al que pertenece la configuración.
        /// </summary>
        public int? ProjectId { get; set; }

        /// <summary>
        /// Nombre del proyecto al que pertenece la configuración.
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// Id del Grupo al que pertenece la configuración.
        /// </summary>
        public int? GroupId { get; set; }

        /// <summary>
        /// Nombre del Grupo al que pertenece la configuración.
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// Id del tipo de caso al que pertenece la configuración.
        /// </summary>
        public RenlazaType? CaseType { get; set; }

        /// <summary>
        /// Id del tipo de balanceo.
        /// </summary>
        public BalanceType? Balance { get; set; }

        /// <summary>
        /// Id del usuario que se le sumara la carga
        /// </summary>
        public int? UserId { get; set; }

        /// <summary>
        /// Nombre del usuario que se le sumara la carga
        /// </summary>
        public string UserName { get; set; }
    }
}
