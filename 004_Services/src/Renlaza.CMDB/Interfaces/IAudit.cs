using Renlaza.CMDB.Entities;

using System.Collections.Generic;
using System;

namespace Renlaza.CMDB.Interfaces
{
    /// <summary>
    /// Interfaz para Solicitudes de Auditorias
    /// </summary>
    public interface IAudit
    {
        /// <summary>
        /// Metodo que agrega un elemento
        /// </summary>
        /// <param name="audit"></param>
        void Add(AuditInfo audit);

        /// <summary>
        /// Actualiza un elemento
        /// </summary>
        /// <param name="audit"></param>
        void Update(AuditInfo audit);

        /// <summary>
        /// Elimina un elemento
        /// </summary>
        /// <param name="id"></param>
        void Delete(int id);

        /// <summary>
        /// Obtiene un elemento
        /// </summary>
        /// <param name="id"></param>
        AuditInfo Get(int id);


        /// <summary>
        /// Lista todos los elementos asociados aun proyecto
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        List<AuditInfo> ListbyProject(int projectId);

        /// <summary>
        /// Lista todos aquellos proximos a vencer por proyecto
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        List<AuditInfo> ListToExpiry(int projectId);

        /// <summary>
        /// Lista todos aquellas solicitudes pendientes
        /// </summary>
        /// <param name="now"></param>
        /// <returns></returns>
        List<AuditInfo> ListPending(DateTime now);
    }
}
