using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Representa la estructura del objeto de acceso a la información de ítem sin el uso de un servicio WCF.
    /// </summary>
    public abstract partial class ItemDAO<TEntityType> : BaseDAO<TEntityType, QUAMELIOContext> where TEntityType : ItemInfo
    {
        /// <summary>
        ///     Obtiene los registros relacionados del ítem por consultas de reglas dependiendo de los parámetros recibidos en la función
        /// </summary>
        /// <param name="childId">Hijo del ítem relacionado</param>
        /// <param name="relationTypeId">Tipo de Relación</param>
        public List<TEntityType> ListbyChildRules(int childId, int relationTypeId)
        {
            // Returns the parents of the open self-relations whose child is childId. This is the
            // reverse direction of ListbyParentRules. No repository status filter is applied.
            return List(x =>
                context.ItemOpenedSelfs.Where(f => f.ChildId == childId && f.TypeId == relationTypeId)
                    .Select(f => f.ParentId).Contains(x.Id));
        }

        /// <summary>
        /// Obtiene los registros relacionados del ítem dependiendo de los parámetros recibidos en la función
        /// </summary>
        /// <param name="childId">Hijo del ítem relacionado</param>
        /// <param name="relationTypeId">Tipo Relación</param>
        public List<TEntityType> ListbyClosedChild(int childId, int relationTypeId)
        {
            // The relation type narrows the relation rows, and any item type is accepted.
            return ListbyClosedChild(x => true, f => f.ChildId == childId && f.TypeId == relationTypeId);
        }

        /// <summary>
        ///     Obtiene los registros relacionados del ítem dependiendo de los parámetros recibidos en la función
        /// </summary>
        /// <param name="childId">Hijo del ítem relacionado</param>
        /// <param name="type">Tipo de ítem</param>
        public List<TEntityType> ListbyClosedChild(int childId, RenlazaType type)
        {
            // The item type narrows the result, and relations of any type are followed.
            return ListbyClosedChild(x => x.Type == type, f => f.ChildId == childId);
        }

        /// <summary>
        /// Obtiene los registros relacionados del ítem dependiendo de los parámetros recibidos en la función
        /// </summary>
        /// <param name="parentId">Padre del ítem relacionado</param>
        /// <param name="relationTypeId">Tipo de relación</param>
        public List<TEntityType> ListbyParent(int parentId, int relationTypeId)
        {
            return ListbyParent(x => true, f => f.ParentId == parentId && f.TypeId == relationTypeId);
        }

        /// <summary>
        ///     Obtiene los registros relacionados del ítem dependiendo de los parámetros recibidos en la función
        /// </summary>
        /// <param name="parentId">Padre del ítem relacionado</param>
        /// <param name="type">Tipo de ítem</param>
        public List<TEntityType> ListbyParent(int parentId, RenlazaType type)
        {
            return ListbyParent(x => x.Type == type, f => f.ParentId == parentId);
        }

        /// <summary>
        /// Trae los ítems que son hijos del padre sin importar de que tipo son,
        /// la idea es traer todos aquellos ítems padre-hijo de tipo [RepositoryType.CiOpened]
        /// </summary>
        /// <param name="parentId">Identificador del ítem padre</param>
        public List<TEntityType> ListbyParentAllTypes(int parentId, RenlazaType[] type = null)
        {
            // CiOpened adds no FinalStatus condition and no project list is given. With the
            // default level and a null type array, every child of the parent is returned whatever
            // its type or status. An empty array returns nothing.
            return ListbyParent(GeneralClause(null, type, repository: RepositoryType.CiOpened), f => f.ParentId == parentId);
        }

        /// <summary>
        /// Trae los ítems que son hijos del padre sin importar de que tipo son,
        /// la idea es traer todos aquellos ítems padre-hijo de tipo [RepositoryType.CiClosed]
        /// </summary>
        /// <param name="parentId">Identificador del ítem padre</param>
        public List<TEntityType> ListbyClosedParentAllTypes(int parentId, RenlazaType[] type = null)
        {
            // Same as ListbyParentAllTypes, but the children are taken through the closed-relation
            // lookup with CiClosed.
            return ListbyClosedParent(GeneralClause(null, type, repository: RepositoryType.CiClosed), f => f.ParentId == parentId);
        }

        /// <summary>
        ///     Obtiene los registros relacionados del ítem dependiendo de los parámetros recibidos en la función
        /// </summary>
        /// <param name="parentId">Padre del ítem relacionado</param>
        /// <param name="relationTypeId">Tipo Relación</param>
        public List<TEntityType> ListbyParentRules(int parentId, int relationTypeId)
        {
            // Returns the children (ChildId) of parentId from the open self-relations, filtered by
            // relation type.
            return List(x =>
                context.ItemOpenedSelfs.Where(f => f.ParentId == parentId && f.TypeId == relationTypeId)
                    .Select(f => f.ChildId).Contains(x.Id));
        }

        /// <summary>
        /// Obtiene los registros relacionados del ítem dependiendo de los parámetros recibidos en la función
        /// </summary>
        /// <param name="parentId">Padre del ítem relacionado</param>
        /// <param name="relationTypeId">Tipo de relación</param>
        public List<TEntityType> ListbyClosedParent(int parentId, int relationTypeId)
        {
            return ListbyClosedParent(x => true, f => f.ParentId == parentId && f.TypeId == relationTypeId);
        }

        /// <summary>
        /// Obtiene los registros relacionados del ítem dependiendo de los parámetros recibidos en la función
        /// </summary>
        /// <param name="parentId">Padre del ítem relacionado</param>
        /// <param name="type">Tipo de ítem</param>
        public List<TEntityType> ListbyClosedParent(int parentId, RenlazaType type)
        {
            return ListbyClosedParent(x => x.Type == type, f => f.ParentId == parentId);
        }

        /// <summary>
        ///     Obtiene los registros relacionados del ítem por consultas de reglas dependiendo de los parámetros recibidos en la función
        /// </summary>
        /// <param name="parentId">Padre del ítem relacionado</param>
        /// <param name="type">Tipo de ítem</param>
        public List<TEntityType> ListbyParentRules(int parentId, RenlazaType type)
        {
            // This overload filters by item type and ignores the relation type, following every
            // open self-relation of the parent.
            return List(x =>
                x.Type == type && context.ItemOpenedSelfs.Where(f => f.ParentId == parentId)
                    .Select(f => f.ChildId).Contains(x.Id));
        }

        /// <summary>
        ///     Obtiene los registros cerrados relacionados del ítem por consultas de reglas dependiendo de los parámetros recibidos en la función
        /// </summary>
        /// <param name="parentId">Padre del ítem relacionado</param>
        /// <param name="type">Tipo de ítem</param>
        public List<TEntityType> ListbyClosedParentRules(int parentId, RenlazaType type)
        {
            // Uses ItemClosedSelfs, unlike the open variant, which reads ItemOpenedSelfs.
            return List(x => x.Type == type && context.ItemClosedSelfs.Where(f => f.ParentId == parentId)
                .Select(f => f.ChildId).Contains(x.Id));
        }
    }
}
