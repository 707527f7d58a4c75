using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.CMDB.Data.Access
{
    /// <summary>
    /// entidad para acceder, actualizar, insertar y eliminar CIOpenedDAO
    /// </summary>
    public partial class CIOpenedDAO : CIDAO<CIOpenedInfo>
    {
        /// <summary>
        /// metodo para buscar ci por filtros, sin tener en cuenta cis relacionadas con un item 
        /// </summary>
        /// <param name="filter">Filtros a verificar</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="itemId">id del item origen</param>
        /// <param name="relationId">id del tipo de relación</param>
        /// <param name="type">tipo de item destino (relacionados)</param>
        /// <returns>lista de ci que no estan relacionadas con el item</returns>
        public List<CIOpenedInfo> SearchnoItem(string filter, int projectId, int itemId, int relationId, RenlazaType type)
        {
            // Counterpart of ListbyItemRules. It keeps project CIs of the type that are not
            // already children of itemId under relationId.
            return this.List(ExpressionExtension.And<CIOpenedInfo>(x => (int)x.Type == (int)type && context.ProjectCIOpeneds.Where(z => z.ProjectId == projectId).Select(z => z.CIId).Contains(x.Id) &&
           !context.CIItemOpeneds.Where(f => f.ParentId == itemId && f.TypeId == relationId).Select(f => f.ChildId).Contains(x.Id)
           , WhereClause(filter)));
        }

        /// <summary>
        /// metodo para buscar a CIS por filtro sin tener en cuenta las que tiene evento asociado
        /// </summary>
        /// <param name="filter">Filtros a verificar</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="eventId">Id del evento asociado</param>
        /// <param name="relationId">Id de tipo de relación</param>
        /// <param name="type">tipo de item a busar(relacionados)</param>
        public List<CIOpenedInfo> SearchnoEvent(string filter, int projectId, int eventId, int relationId, RenlazaType type)
        {
            // Same pattern for events. In EventCis the event is ParentId and the CI is ChildId, so
            // only CIs already attached to eventId by relationId are excluded.
            return this.List(ExpressionExtension.And<CIOpenedInfo>(x => (int)x.Type == (int)type && context.ProjectCIOpeneds.Where(z => z.ProjectId == projectId).Select(z => z.CIId).Contains(x.Id) &&
             !context.EventCis.Where(f => f.ParentId == eventId && f.TypeId == relationId).Select(f => f.ChildId).Contains(x.Id), WhereClause(filter)));
        }
    }
}
