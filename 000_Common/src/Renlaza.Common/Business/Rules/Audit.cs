using System;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.Common.Data.Access;
using Renlaza.Common.Entities;
using Renlaza.Common.Interfaces;

namespace Renlaza.Common.Business.Rules
{
    /// <summary>
    /// Auditoria de las acciones de los usuarios (tabla AFW_AUDIT): un registro por accion auditada, con la aplicacion,
    /// el usuario, el permiso y la fecha.
    /// </summary>
    public class Audit : IAudit
    {
        private readonly Lazy<UserAuditDAO> lazyModuleAudit;

        private UserAuditDAO moduleAudit => lazyModuleAudit.Value;

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="Audit"/>.
        /// </summary>
        /// <param name="_lazyModuleAudit">Acceso a la auditoria</param>
        public Audit(Lazy<UserAuditDAO> _lazyModuleAudit)
        {
            lazyModuleAudit = _lazyModuleAudit;
        }

        /// <summary>
        /// Busca registros de auditoria de un usuario o de una aplicacion (sin ellos, todos), ordenados por la columna
        /// de la busqueda (sin ella, por identificador); con tamano de pagina 0, todos los registros.
        /// </summary>
        /// <param name="search">Busqueda</param>
        /// <returns>Pagina de registros y total</returns>
        public ListDataInfo<AuditInfo> Search(AuditSearch search)
        {
            int? userId = search.UserId;
            ApplicationCode? appCode = search.AppCode;
            Expression<Func<UserAuditInfo, bool>> filter = x => (userId == null || x.UserId == userId) && (appCode == null || x.Application == appCode);
            string order = string.IsNullOrEmpty(search.ColumnOrder) ? "Id" : search.ColumnOrder;

            int count;
            var data = moduleAudit.List(filter, order, search.SortDirection, search.StartIndex, search.PageSize, out count)
                .Select(x => new AuditInfo { Id = x.Id, Application = x.Application, UserId = x.UserId, PermissionId = x.PermissionId, StartDate = x.StartDate, Additional = x.Additional })
                .ToList();
            return new ListDataInfo<AuditInfo> { Data = data, Count = search.PageSize > 0 ? count : data.Count };
        }

        /// <inheritdoc />
        public AuditInfo Create(AuditInfo item)
        {
            var audit = new UserAuditInfo { Application = item.Application, UserId = item.UserId, PermissionId = item.PermissionId, StartDate = item.StartDate, Additional = item.Additional };
            moduleAudit.Add(audit);
            item.Id = audit.Id;
            return item;
        }

        /// <inheritdoc />
        public void Delete(int id)
        {
            moduleAudit.Delete(id);
        }
    }
}
