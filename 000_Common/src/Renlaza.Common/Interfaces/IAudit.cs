using Renlaza.Common.Entities;

namespace Renlaza.Common.Interfaces
{
    /// <summary>
    /// Auditoria de acciones de los usuarios
    /// </summary>
    public interface IAudit
    {
        /// <summary>
        /// Busca registros de auditoria.
        /// </summary>
        /// <param name="search">Busqueda</param>
        /// <returns>Pagina de registros y total</returns>
        ListDataInfo<AuditInfo> Search(AuditSearch search);

        /// <summary>
        /// Crea un registro de auditoria.
        /// </summary>
        /// <param name="item">Registro</param>
        /// <returns>Registro creado</returns>
        AuditInfo Create(AuditInfo item);

        /// <summary>
        /// Elimina un registro de auditoria.
        /// </summary>
        /// <param name="id">Identificador</param>
        void Delete(int id);
    }
}
