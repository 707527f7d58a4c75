using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using System.Data.Entity.SqlServer;
using System.Linq.Dynamic;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Clase de acceso a datos que representa los servicios abiertos de Renlaza Software Kit
    /// </summary>
    public partial class ServiceOpenedDAO : ServiceDAO<ServiceOpenedInfo>
    {
        /// <summary>
        /// Advances the search by client.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="userId">The user identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="type">The type.</param>
        /// <param name="folderId">The folder identifier.</param>
        /// <returns>Lista de los servicios para cliente</returns>
        public List<ServiceOpenedInfo> AdvanceSearchbyClient(string filter, int userId, int projectId, RenlazaType? type = null, int? folderId = null)
        {
            // Limits results to services linked to the user in SlaUsers; both branches below apply
            // it.
            Expression<Func<ServiceOpenedInfo, bool>> clientServicesClause = x => context.SlaUsers.Where(f => f.UserId == userId).Select(f => f.ServiceId).Contains(x.Id);
            // With an empty filter ParsedClause is skipped. GeneralClause uses its default stage
            // and repository, so only services with FinalStatus 0 are returned.
            if (string.IsNullOrWhiteSpace(filter))
                return List(GeneralClause(type, projectId, folderId).And(clientServicesClause));
            return List(ParsedClause(filter).And(GeneralClause(type, projectId, folderId).And(clientServicesClause)));
        }

        /// <summary>
        /// Determina si el usuario hace parte de un grupo
        /// </summary>
        /// <param name="serviceId">identificador del a tarea</param>
        /// <param name="userId">Identificador del usuario</param>
        /// <returns>Si el usuario hace parte del grupo</returns>
        public bool IsUserInServiceGroup(int serviceId, int userId)
        {
            // Counts the service's group links whose group is one of the user's groups. Any match
            // means true; zero means no shared group.
            int count = this.context.ServiceGroupOpeneds.Where(x =>
                x.ServiceId == serviceId &&
                this.context.UserGroups.Where(y => y.UserId == userId).Select(y => y.GroupId).Contains(x.GroupId)).
                Count();

            return count > 0;
        }

        /// <summary>
        /// Lista los identificadores de los modelos de datos
        /// </summary>
        /// <param name="serviceId">Identificador de la tarea</param>
        /// <returns>Identificadores de los modelos de datos</returns>
        public int[] ListModelIds(int serviceId)
        {
            // Takes model ids from the category types of the service's opened categories. Null
            // ModelId rows are dropped and duplicates removed, so a service with none gives an
            // empty array.
            return this.context.CategoryTypes.
                Where(s => this.context.CategoriesOpened.Where(y => y.ServiceId == serviceId).Select(y => y.Id).Contains(s.CategoryId) && s.ModelId != null).Select(s => s.ModelId.Value).Distinct().ToArray();
        }
    }
}
