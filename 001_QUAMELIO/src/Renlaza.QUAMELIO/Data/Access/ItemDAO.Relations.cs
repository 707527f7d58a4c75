using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Clase abstracta implementada por las entidades con la logica de acceso a datos de un Item
    /// </summary>
    /// <typeparam name="TEntityType">Tipo de la Entidad que hereda de ItemInfo</typeparam>
    public abstract partial class ItemDAO<TEntityType> : BaseDAO<TEntityType, QUAMELIOContext>
         where TEntityType : ItemInfo
    {
        #region Conexiones
        #region Retorna lista de la entidad segun relacion (ItemInfo con reglas de cierre y apertura)

        /// <summary>
        /// Retorna lista de la entidad, segun relacion (ItemInfo)
        /// </summary>
        /// <param name="cIId">id de la CI de la relacion</param>
        /// <param name="relationTypeId">tipo de la relacion</param>
        public List<TEntityType> ListbyCIRules(int cIId, int relationTypeId)
        {
            // The item is the parent side of the CI relation: its Id must be among the ParentId
            // values of open CI rows whose ChildId is cIId and TypeId is relationTypeId. The
            // relation is only a membership test. Several matching rows do not repeat the item,
            // and no relation data is loaded with it.
            return List(x => context.CIItemOpeneds.Where(f => f.ChildId == cIId && f.TypeId == relationTypeId).Select(f => f.ParentId).Contains(x.Id));
        }

        /// <summary>
        /// Retorna lista de la entidad, segun relacion (ItemInfo)
        /// </summary>
        /// <param name="cIId">id de la CI de la relacion</param>
        /// <param name="relationTypeId">tipo de la relacion</param>
        public List<TEntityType> ListbyClosedCI(int cIId, int relationTypeId)
        {
            // The same selection runs on closed CI relations for items of every type. It goes
            // through ListbyChild, so the result depends on how the derived DAO overrides that
            // method.
            return ListbyClosedCI(x => true, f => f.ChildId == cIId && f.TypeId == relationTypeId);
        }


        /// <summary>
        /// Retorna lista de la entidad, segun relacion (ItemInfo)
        /// </summary>
        /// <param name="cIId">id de la CI de la relacion</param>
        /// <param name="type">tipo de la relacion</param>
        public List<TEntityType> ListbyClosedCI(int cIId, RenlazaType type)
        {
            // Here the item's own Type is filtered, and a relation of any type to cIId counts.
            return ListbyClosedCI(x => x.Type == type, f => f.ChildId == cIId);
        }

        /// <summary>
        /// Retorna lista de la entidad, segun relacion (ItemInfo)
        /// </summary>
        /// <param name="eventId">id del evento de la relacion</param>
        /// <param name="relationTypeId">tipo de la relacion</param>
        public List<TEntityType> ListbyEvent(int eventId, int relationTypeId)
        {
            // In event relations the event is the ParentId, so the lookup goes through
            // ListbyParent rather than ListbyChild.
            return ListbyEvent(x => true, f => f.ParentId == eventId && f.TypeId == relationTypeId);
        }

        /// <summary>
        /// Retorna lista de la entidad, segun relacion (ItemInfo) y teniendo en cuenta reglas de cerrado y apertura
        /// </summary>
        /// <param name="eventId">id del evento de la relacion</param>
        /// <param name="relationTypeId">tipo de la relacion</param>
        public List<TEntityType> ListbyEventRules(int eventId, int relationTypeId)
        {
            // The item is the child side here: its Id must be among the ChildId values of open
            // event rows with the given parent and type. As a membership test this yields each
            // matching item once, unlike a join.
            return List(x => context.OpenedEventItems.Where(f => f.ParentId == eventId && f.TypeId == relationTypeId).Select(f => f.ChildId).Contains(x.Id));
        }

        /// <summary>
        ///  Retorna lista de la entidad, segun relacion (ItemInfo)
        /// </summary>
        /// <param name="eventId">id del evento de la relacion</param>
        /// <param name="relationTypeId">tipo de la relacion</param>
        public List<TEntityType> ListbyClosedEvent(int eventId, int relationTypeId)
        {
            return ListbyClosedEvent(x => true, f => f.ParentId == eventId && f.TypeId == relationTypeId);
        }

        /// <summary>
        /// Metodo encargado de consiltar las entidades dependiendo de la relacion
        /// </summary>
        /// <param name="query">Query donde se desea aplicar la relacion de la entidad</param>
        /// <param name="relationFilter">Filtro de la relacion</param>
        /// <remarks>Este metodo se sobreescribe en las entidades</remarks>
        public virtual List<TEntityType> ListbyChild(IQueryable<TEntityType> query, IQueryable<RelationInfo> relationFilter)
        {
            // This default is used by DAOs that do not override it. It does not apply
            // relationFilter and returns every row the query selects.
            return query.ToList();
        }

        /// <summary>
        /// Metodo encargado de consiltar las entidades dependiendo de la relacion
        /// </summary>
        /// <param name="query">Query donde se desea aplicar la relacion de la entidad</param>
        /// <param name="relationFilter">Filtro de la relacion</param>
        /// <remarks>Este metodo se sobreescribe en las entidades</remarks>
        public virtual List<TEntityType> ListbyParent(IQueryable<TEntityType> query, IQueryable<RelationInfo> relationFilter)
        {
            // As in ListbyChild, the default ignores relationFilter.
            return query.ToList();
        }

        /// <summary>
        /// Metodo encargado de consiltar las entidades dependiendo de la relacion
        /// </summary>
        /// <param name="filter">Filtro de la entidad</param>
        /// <param name="relationFilter">Filtro de la relacion</param>
        public virtual List<TEntityType> ListbyChild(System.Linq.Expressions.Expression<Func<TEntityType, bool>> filter, System.Linq.Expressions.Expression<System.Func<RelationInfo, bool>> relationFilter)
        {
            // A null filter puts no restriction on the item itself. relationFilter has no such
            // fallback, because Queryable.Where throws ArgumentNullException for a null predicate.
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }

            // These are open item-to-item relations. In the ItemDWLastDAO override the item is
            // matched on the relation's ParentId.
            return ListbyChild(query, context.ItemOpenedSelfs.Where(relationFilter));
        }

        /// <summary>
        /// Metodo encargado de consiltar las entidades dependiendo de la relacion
        /// </summary>
        /// <param name="filter">Filtro de la entidad</param>
        /// <param name="relationFilter">Filtro de la relacion</param>
        public virtual List<TEntityType> ListbyClosedChild(System.Linq.Expressions.Expression<Func<TEntityType, bool>> filter, System.Linq.Expressions.Expression<System.Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }

            // Closed item relations reuse ListbyChild, so the same override and joins apply to
            // both repositories.
            return ListbyChild(query, context.ItemClosedSelfs.Where(relationFilter));
        }

        /// <summary>
        /// Metodo encargado de consiltar las entidades dependiendo de la relacion
        /// </summary>
        /// <param name="filter">Filtro de la entidad</param>
        /// <param name="relationFilter">Filtro de la relacion</param>
        public virtual List<TEntityType> ListbyParent(System.Linq.Expressions.Expression<Func<TEntityType, bool>> filter, System.Linq.Expressions.Expression<System.Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }

            // This uses the same open relation set as ListbyChild, but hands it to ListbyParent,
            // whose override decides which side of the relation the item matches.
            return ListbyParent(query, context.ItemOpenedSelfs.Where(relationFilter));
        }

        /// <summary>
        /// Metodo encargado de consiltar las entidades dependiendo de la relacion
        /// </summary>
        /// <param name="filter">Filtro de la entidad</param>
        /// <param name="relationFilter">Filtro de la relacion</param>
        public virtual List<TEntityType> ListbyClosedParent(System.Linq.Expressions.Expression<Func<TEntityType, bool>> filter, System.Linq.Expressions.Expression<System.Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }

            return ListbyParent(query, context.ItemClosedSelfs.Where(relationFilter));
        }

        /// <summary>
        /// Metodo encargado de consultar las entidades dependiendo de la relacion
        /// </summary>
        /// <param name="filter">Filtro de la entidad</param>
        /// <param name="relationFilter">Filtro de la relacion</param>
        public virtual List<TEntityType> ListbyArticle(System.Linq.Expressions.Expression<Func<TEntityType, bool>> filter, System.Linq.Expressions.Expression<System.Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }

            // Article relations are resolved through ListbyChild, like item and CI relations.
            return ListbyChild(query, context.ArticleItemOpeneds.Where(relationFilter));
        }

        /// <summary>
        /// Metodo encargado de consultar las entidades dependiendo de la relacion
        /// </summary>
        /// <param name="filter">Filtro de la entidad</param>
        /// <param name="relationFilter">Filtro de la relacion</param>
        public virtual List<TEntityType> ListbyClosedArticle(System.Linq.Expressions.Expression<Func<TEntityType, bool>> filter, System.Linq.Expressions.Expression<System.Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }

            return ListbyChild(query, context.ArticleItemCloseds.Where(relationFilter));
        }

        /// <summary>
        /// Metodo encargado de consiltar las entidades dependiendo de la relacion
        /// </summary>
        /// <param name="filter">Filtro de la entidad</param>
        /// <param name="relationFilter">Filtro de la relacion</param>
        public virtual List<TEntityType> ListbyCI(System.Linq.Expressions.Expression<Func<TEntityType, bool>> filter, System.Linq.Expressions.Expression<System.Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }

            return ListbyChild(query, context.CIItemOpeneds.Where(relationFilter));
        }

        /// <summary>
        /// Metodo encargado de consiltar las entidades dependiendo de la relacion
        /// </summary>
        /// <param name="filter">Filtro de la entidad</param>
        /// <param name="relationFilter">Filtro de la relacion</param>
        public virtual List<TEntityType> ListbyClosedCI(System.Linq.Expressions.Expression<Func<TEntityType, bool>> filter, System.Linq.Expressions.Expression<System.Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }

            return ListbyChild(query, context.CIItemCloseds.Where(relationFilter));
        }

        /// <summary>
        /// Metodo encargado de consiltar las entidades dependiendo de la relacion
        /// </summary>
        /// <param name="filter">Filtro de la entidad</param>
        /// <param name="relationFilter">Filtro de la relacion</param>
        public virtual List<TEntityType> ListbyEvent(System.Linq.Expressions.Expression<Func<TEntityType, bool>> filter, System.Linq.Expressions.Expression<System.Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }

            // Event relations go through the ListbyParent override, as ListbyParent itself does.
            return ListbyParent(query, context.OpenedEventItems.Where(relationFilter));
        }

        /// <summary>
        /// Metodo encargado de consiltar las entidades dependiendo de la relacion
        /// </summary>
        /// <param name="filter">Filtro de la entidad</param>
        /// <param name="relationFilter">Filtro de la relacion</param>
        public virtual List<TEntityType> ListbyClosedEvent(System.Linq.Expressions.Expression<Func<TEntityType, bool>> filter, System.Linq.Expressions.Expression<System.Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();

            if (filter != null)
            {
                query = query.Where(filter);
            }

            return ListbyParent(query, context.ClosedEventItems.Where(relationFilter));
        }

        #endregion Retorna lista de la entidad, segun relacion (ItemInfo)
        #endregion Conexiones

        #region Other
        public List<TEntityType> ListbyChild(int childId, int relationTypeId)
        {
            // Any item type is accepted; only relations of relationTypeId to childId count.
            return ListbyChild(x => true, f => f.ChildId == childId && f.TypeId == relationTypeId);
        }
        public List<TEntityType> ListbyChild(int childId, RenlazaType type)
        {
            // Items are restricted to the given Type, and relations of every type to childId
            // count.
            return ListbyChild(x => x.Type == type, f => f.ChildId == childId);
        }
        public List<TEntityType> ListbyChildAllTypes(int childId, RenlazaType[] type)
        {
            // GeneralClause builds the item filter for the open repository, with no project
            // restriction passed. The relation filter ignores the relation type.
            return ListbyChild(GeneralClause(projectIds: null, types: type, repository: RepositoryType.Open),
                               f => f.ChildId == childId);
        }
        public List<TEntityType> ListbyClosedChildAllTypes(int childId, RenlazaType[] type = null)
        {
            // This is the closed counterpart, reading ItemClosedSelfs. type defaults to null and
            // is passed straight to GeneralClause.
            return ListbyClosedChild(GeneralClause(projectIds: null, types: type, repository: RepositoryType.Closed),
                               f => f.ChildId == childId);
        }

        /// <summary>
        /// Retorna lista de la entidad, segun relacion (ItemInfo)
        /// </summary>
        /// <param name="childId">id de la entidad relacionada</param>
        /// <param name="type">tipo de la relacion</param>
        public List<TEntityType> ListbyChildRules(int childId, RenlazaType type)
        {
            // Unlike ListbyChild(int, RenlazaType), this skips the ListbyChild joins. The item is
            // kept if it is the parent of any open item relation to childId, of whatever relation
            // type. It appears once however many such relations exist.
            return List(x => x.Type == type
                && context.ItemOpenedSelfs.Where(f => f.ChildId == childId).Select(f => f.ParentId).Contains(x.Id));
        }
        #endregion
    }
}
