using Renlaza.Common.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Autorización: permisos del usuario en sesión y auditoría de sus acciones.
    /// </summary>
    public interface IAuthorization
    {
        /// <summary>
        /// Lista los eventos del log de auditoría de una aplicación.
        /// </summary>
        /// <param name="console">Consola</param>
        /// <param name="aplication">Aplicación</param>
        /// <param name="startIndex">Índice inicial</param>
        /// <param name="pageSize">Tamaño de la página</param>
        /// <param name="count">Total de eventos</param>
        /// <returns>Eventos de auditoría</returns>
        List<AuditInfo> ListEventLog(ApplicationCode console, ApplicationCode aplication, int startIndex, int pageSize, out int count);

        /// <summary>
        /// Audita una acción del usuario en sesión por el identificador del permiso.
        /// </summary>
        /// <param name="actionId">Identificador del permiso</param>
        /// <param name="additional">Información adicional</param>
        void AuditAction(int actionId, string additional = null);

        /// <summary>
        /// Audita una acción del usuario en sesión por el nombre del permiso.
        /// </summary>
        /// <param name="permission">Nombre del permiso</param>
        /// <param name="additional">Información adicional</param>
        void AuditAction(string permission, string additional = null);

        /// <summary>
        /// Indica si el usuario en sesión tiene un permiso.
        /// </summary>
        /// <param name="permission">Nombre del permiso</param>
        /// <param name="applicationCode">Aplicación</param>
        /// <returns>True si tiene el permiso</returns>
        bool HasPermission(string permission, ApplicationCode applicationCode);
    }
}
