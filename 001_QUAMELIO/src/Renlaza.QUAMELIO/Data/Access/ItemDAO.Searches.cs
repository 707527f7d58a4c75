using Renlaza.QUAMELIO.Data.Context;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using Renlaza.QUAMELIO.Entities;
using System;
using System.Linq;

namespace Renlaza.QUAMELIO.Data.Access
{
	/// <summary>
	/// Model item DAO
	/// </summary>
	/// <typeparam name="TEntityType">Tipo de entidad de insumo</typeparam>
	public abstract partial class ItemDAO<TEntityType> : BaseDAO<TEntityType, QUAMELIOContext> where TEntityType : ItemInfo
	{
		/// <summary>
		/// Búsqueda de insumos no asociados al artículo
		/// </summary>
		/// <param name="filter">Filtro</param>
		/// <param name="articleId">Identificador de artículo</param>
		/// <param name="relationId">Identificador de parent base de conocimiento</param>
		/// <param name="projectId">Identificador del proyecto</param>
		/// <param name="type">Tipo de servicio</param>
		/// <returns>Colección de artículos de base de conocimiento</returns>
		public System.Collections.Generic.List<TEntityType> SearchnoArticle(string filter, int projectId, int articleId, int relationId, RenlazaType type)
		{
			// Items sit on the parent side of article links, so the excluded ids are ParentId
			// values of rows whose ChildId is the article. Only links of the given relationId
			// exclude an item; items linked to the same article under another relation type are
			// still returned.
			var filterExpression = ASMS.Entities.ExpressionExtension.And<TEntityType>((x => x.ProjectId == projectId && x.Type == type && !(from r in context.ArticleItemOpeneds where r.ChildId == articleId && r.TypeId == relationId select r.ParentId).Contains(x.Id)), WhereClause(filter));
			// The project, type and not-linked conditions are joined by And with the text filter,
			// so an item must meet all of them.
			return List(filterExpression);
		}

        /// <summary>
        /// Búsqueda de insumos no asociados al CI
        /// </summary>
        /// <param name="filter">Filtro</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="ciId">Identificador del CI</param>
        /// <param name="relationId">Identificador del tipo de relación</param>
        /// <param name="type">Tipo de servicio</param>
        /// <returns>Colección de insumos</returns>
        public System.Collections.Generic.List<TEntityType> SearchnoCI(string filter, int projectId, int ciId, int relationId, RenlazaType type)
        {
            // Same direction as the article search: the CI is ChildId and the excluded items are
            // ParentId values.
            var filterExpression = ASMS.Entities.ExpressionExtension.And<TEntityType>((x => x.ProjectId == projectId && x.Type == type && !(from r in context.CIItemOpeneds where r.ChildId == ciId && r.TypeId == relationId select r.ParentId).Contains(x.Id)), WhereClause(filter));
            return List(filterExpression);
        }

        /// <summary>
        /// Búsqueda de insumos no asociados a un evento
        /// </summary>
        /// <param name="filter">Filtro</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="eventId">Identificador del evento</param>
        /// <param name="relationId">Identificador del tipo de relación</param>
        /// <param name="type">Tipo de servicio</param>
        /// <returns>Colección de insumos</returns>
        public System.Collections.Generic.List<TEntityType> SearchnoEvent(string filter, int projectId, int eventId, int relationId, RenlazaType type)
        {
            // Unlike the article and CI searches, events sit on the parent side here: the event is
            // ParentId and the linked item is ChildId.
            var filterExpression = ASMS.Entities.ExpressionExtension.And<TEntityType>((x => x.ProjectId == projectId && x.Type == type && !(from r in context.OpenedEventItems where r.ParentId == eventId && r.TypeId == relationId select r.ChildId).Contains(x.Id)), WhereClause(filter));
            return List(filterExpression);
        }

        /// <summary>
        /// Búsqueda de insumos no asociados al parent
        /// </summary>
        /// <param name="filter">Filtro</param>
        /// <param name="parentId">Identificador del parent de base conocimiento</param>
        /// <param name="relationId">Identificador del parent base conocimiento</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="type">Tipo de servicio</param>
        /// <returns>Colección de artículos de base de conocimiento</returns>
        public System.Collections.Generic.List<TEntityType> SearchnoParent(string filter, int projectId, int parentId, int relationId, RenlazaType type)
        {
            // Items linked to this parent are matched by ChildId, like events. With no link rows
            // for parentId and relationId, nothing is excluded.
            var filterExpression = ASMS.Entities.ExpressionExtension.And<TEntityType>((x => x.ProjectId == projectId && x.Type == type && !(from r in context.ItemOpenedSelfs where r.ParentId == parentId && r.TypeId == relationId select r.ChildId).Contains(x.Id)), WhereClause(filter));
            return List(filterExpression);
        }
    }
}
