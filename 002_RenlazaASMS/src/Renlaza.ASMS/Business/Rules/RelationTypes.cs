namespace Renlaza.ASMS.Business.Rules
{
    using System;
    using System.Collections.Generic;
    using System.Security.Permissions;

    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Data.Context;
    using Renlaza.ASMS.Entities;
    using Renlaza.ASMS.Exceptions;
    using Renlaza.ASMS.Interfaces;

    /// <summary>
    /// Clase de reglas de negocio encargada de administrar los tipos de relacion que se pueden tener
    /// entre los distintos tipos de recursos.
    /// </summary>
    public class RelationTypes : IRelationType
    {
        /// <summary>
        /// contexto de bd para la lógica de negocio
        /// </summary>
        private readonly BaseContext context;

        /// <summary>
        /// lazy de acceso a datos para tipos de relacion
        /// </summary>
        private readonly Lazy<RelationTypeDAO> lazyModuleType;

        /// <summary>
        /// lazy de acceso a datos para clases de relaciones
        /// </summary>
        private readonly Lazy<RelationClassDAO> lazyModuleClass;

        #region Propiedades

        /// <summary>
        /// Propiedad instancia de acceso a datos derivada del lazy
        /// </summary>
        private RelationTypeDAO moduleType
        {
            get
            {
                return lazyModuleType.Value;
            }
        }

        /// <summary>
        /// Propiedad instancia de acceso a datos derivada del lazy
        /// </summary>
        private RelationClassDAO moduleClass
        {
            get
            {
                return lazyModuleClass.Value;
            }
        }

        #endregion

        /// <summary>
        /// Inicializa una instancia de la clase <see cref="RelationTypes"/>.
        /// </summary>
        /// <param name="_context">contexto de datos a usar para el acceso</param>
        /// <param name="_lazyModuleType">lazy de acceso a datos para tipos de relacion</param>
        /// <param name="_lazyModuleClass">lazy de acceso a datos para clases de relaciones</param>
        public RelationTypes(BaseContext _context, Lazy<RelationTypeDAO> _lazyModuleType, Lazy<RelationClassDAO> _lazyModuleClass)
        {
            // The DAOs are created only when a method first reads moduleType or moduleClass.
            context = _context;
            lazyModuleType = _lazyModuleType;
            lazyModuleClass = _lazyModuleClass;
        }

        #region RelationTypes

        /// <summary>
        /// Agrega un nuevo tipo de relación
        /// </summary>
        /// <param name="item">objeto de tipo de relacion</param>
        [ExceptionCallHandler]
        [PrincipalPermission(SecurityAction.Demand, Role = "Relations.Add")]
        public void Add(RelationTypeInfo item)
        {
            // Types created through this method are never built-in, whatever the caller sent.
            // Built-in types are read with GetBuiltin and ListBuiltin.
            item.IsBuiltin = false;
            moduleType.Add(item);
        }

        /// <summary>
        /// Actualiza un tipo de relación
        /// </summary>
        /// <param name="item">objeto de tipo de relacion</param>
        [ExceptionCallHandler]
        [PrincipalPermission(SecurityAction.Demand, Role = "Relations.Update")]
        public void Update(RelationTypeInfo item)
        {
            moduleType.Update(item);
        }

        /// <summary>
        /// Elimina un tipo de relación dado su id
        /// </summary>
        /// <param name="id">id del tipo de relacion</param>
        [ExceptionCallHandler]
        [PrincipalPermission(SecurityAction.Demand, Role = "Relations.Delete")]
        public void Delete(int id)
        {
            moduleType.Delete(id);
        }

        /// <summary>
        /// Obtiene un tipo de relacion dado su id
        /// </summary>
        /// <param name="id">id del tipo de relacion</param>
        /// <returns>retorna un objeto de tipo de relacion</returns>
        [ExceptionCallHandler]
        [PrincipalPermission(SecurityAction.Demand, Role = "Relations.GetObject")]
        public RelationTypeInfo GetObject(int id)
        {
            return moduleType.GetObject(id);
        }

        /// <summary>
        /// Obtiene la relación interna que hay entre un tipo origen y destino
        /// </summary>
        /// <param name="sourceType">tipo de recurso origen</param>
        /// <param name="targetType">tipo de recurso destino</param>
        /// <returns>retorna un objeto de tipo de relacion</returns>
        [ExceptionCallHandler]
        public RelationTypeInfo GetBuiltin(RenlazaType sourceType, RenlazaType targetType)
        {
            return moduleType.GetBuiltin(sourceType, targetType);
        }

        /// <summary>
        /// Obtiene la relación interna que hay entre un tipo origen y destino con un comportamiento dado
        /// </summary>
        /// <param name="sourceType">tipo de recurso origen</param>
        /// <param name="targetType">tipo de recurso destino</param>
        /// <param name="behaviorType">comportamiento de la relación</param>
        /// <returns>retorna un objeto de tipo de relacion</returns>
        public RelationTypeInfo GetBuiltin(RenlazaType sourceType, RenlazaType targetType, BehaviorType behaviorType)
        {
            return moduleType.GetBuiltin(sourceType, targetType, behaviorType);
        }

        /// <summary>
        /// Obtiene las relaciones internas de un tipo dado
        /// </summary>
        /// <param name="type">tipo de recurso</param>
        /// <returns>retorna una lista de relaciones de tipo de recurso</returns>
        [ExceptionCallHandler]
        public List<RelationTypeInfo> ListBuiltin(RenlazaType type)
        {
            return moduleType.ListBuiltin(type);
        }

        /// <summary>
        /// Lista todas las relaciones de un OBVERO
        /// </summary>
        /// <returns>retorna una lista de relaciones de tipo de recurso</returns>
        [ExceptionCallHandler]
        [PrincipalPermission(SecurityAction.Demand, Role = "Relations.List")]
        public List<RelationTypeInfo> List()
        {
            return moduleType.List();
        }

        /// <summary>
        /// Obtiene las relaciones posibles entre un tipo origen y destino
        /// </summary>
        /// <param name="sourceType">tipo de recurso origen</param>
        /// <param name="targetType">tipo de recurso destino</param>
        /// <returns>retorna una lista de objetos de tipo de raccion</returns>
        [ExceptionCallHandler]
        [PrincipalPermission(SecurityAction.Demand, Role = "Relations.List")]
        public List<RelationTypeInfo> List(RenlazaType sourceType, RenlazaType targetType)
        {
            // List2 can return types stored in either direction between the two resource types, so
            // each one is turned to the caller's point of view below.
            List<RelationTypeInfo> lstResult = moduleType.List2(sourceType, targetType);
            foreach (RelationTypeInfo item in lstResult)
            {
                // A type stored as target to source is flipped in place, so SourceType always
                // equals the requested sourceType, and IsReverse records the flip. For example,
                // asking for (A, B) when the row is stored as (B, A) yields (A, B) with IsReverse
                // true. The items returned by List2 are modified directly.
                item.IsReverse = !(item.SourceType == sourceType && item.TargetType == targetType);
                if (item.IsReverse)
                {
                    string tName = item.TargetName;
                    RenlazaType tType = item.TargetType;
                    item.TargetName = item.SourceName;
                    item.TargetType = item.SourceType;
                    item.SourceName = tName;
                    item.SourceType = tType;
                }
            }

            // With equal types every row matches as stored, so none was flipped. A swapped copy of
            // each row is appended with IsReverse true so both readings of the relation are
            // offered. Two rows come back as four, and each copy shares the Id of its original.
            if (sourceType == targetType)
            {
                List<RelationTypeInfo> lstResult2 = new List<RelationTypeInfo>();
                foreach (RelationTypeInfo item in lstResult)
                {
                    RelationTypeInfo newRelation = new RelationTypeInfo();
                    newRelation.Id = item.Id;
                    newRelation.IsBuiltin = item.IsBuiltin;
                    newRelation.SourceName = item.TargetName;
                    newRelation.SourceType = item.TargetType;
                    newRelation.TargetName = item.SourceName;
                    newRelation.TargetType = item.SourceType;
                    newRelation.IsReverse = true;
                    lstResult2.Add(newRelation);
                }

                lstResult.AddRange(lstResult2);
            }
            return lstResult;
        }

        /// <summary>
        /// Lists the relation classes reachable from sourceType in either direction. Classes where
        /// sourceType is the target are turned around, so sourceType always appears as SourceType.
        /// </summary>
        [ExceptionCallHandler]
        public List<RelationClassInfo> ListTargets(RenlazaType sourceType)
        {
            var lstResult = moduleClass.ListTargets(sourceType);
            foreach (var item in moduleClass.ListSources(sourceType))
            {
                // A reversed class is added only when no class with the same pair already exists,
                // so a pair defined both ways appears once.
                if (!lstResult.Exists(x => x.SourceType == item.TargetType && x.TargetType == item.SourceType))
                {
                    RelationClassInfo newItem = new RelationClassInfo();
                    newItem.SourceType = item.TargetType;
                    newItem.TargetType = item.SourceType;
                    lstResult.Add(newItem);
                }
            }

            return lstResult;
        }
        #endregion
    }
}
