using Renlaza.ASMS.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Aprobaciones de los registros de un proyecto.
    /// </summary>
    public interface IApprovals
    {
        /// <summary>
        /// Lista las aprobaciones de un tipo de registro en un proyecto.
        /// </summary>
        /// <param name="type">Tipo de registro</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <returns>Lista de aprobaciones</returns>
        List<ApprovalInfo> ListbyProject(RenlazaType type, int projectId);

        /// <summary>
        /// Crea las aprobaciones pendientes de un registro al llegar a un estado.
        /// </summary>
        /// <param name="itemId">Identificador del registro</param>
        /// <param name="stateId">Estado actual del registro</param>
        /// <param name="type">Tipo de registro</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="modelId">Identificador del modelo</param>
        /// <param name="item">Registro completo</param>
        /// <param name="serviceId">Identificador del servicio</param>
        /// <param name="customerId">Identificador del cliente</param>
        /// <param name="responsibleId">Identificador del responsable</param>
        void AddbyItem(int itemId, int stateId, RenlazaType type, int? projectId, int? modelId, object item, int? serviceId, int? customerId, int? responsibleId);

        /// <summary>
        /// Enruta las aprobaciones pendientes según la configuración de enrutamiento.
        /// </summary>
        /// <param name="routing">Información del enrutamiento</param>
        /// <param name="configs">Configuración del enrutamiento</param>
        void Route(RoutingInfo routing, List<RoutingConfigInfo> configs);

        /// <summary>
        /// Elimina las aprobaciones de un registro.
        /// </summary>
        /// <param name="itemId">Identificador del registro</param>
        /// <param name="type">Tipo de registro</param>
        void DeletebyItem(int itemId, RenlazaType type);

        /// <summary>
        /// Importa las aprobaciones de un proyecto.
        /// </summary>
        /// <param name="item">Proyecto con sus aprobaciones</param>
        void ImportProject(ProjectInfo item);
    }
}
