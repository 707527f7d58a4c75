namespace Renlaza.ASMS.Data.Access
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using Renlaza.ASMS.Data.Context;
    using Renlaza.ASMS.Entities;
    using Renlaza.ASMS.Exceptions;
    using Renlaza.Common.Exceptions;

    /// <summary>
    /// InterfaceDAO
    /// </summary>
    public class InterfaceDAO : BaseDAO<InterfaceInfo, BaseContext>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceDAO"/> class
        /// </summary>
        /// <param name="context">Instance of context</param>
        public InterfaceDAO(BaseContext context)
        : base(context)
        {
            /* Instance of context */
        }

        /// <summary>
        /// delete interface
        /// </summary>
        /// <param name="id">interface id</param>
        public void Delete(int id)
        {
            // Reuses an entity the context already tracks, because attaching a second instance
            // with the same key throws. Only the local cache is searched, so no query is sent
            // here.
            var localInfo = context.Interfaces.Local.Where(x => x.Id == id).FirstOrDefault();

            if (localInfo == null)
            {
                // This stub carries only the key, which is all EF needs to issue the DELETE. If no
                // row has this id, SaveChanges affects zero rows and EF raises a concurrency
                // exception.
                localInfo = new InterfaceInfo
                {
                    Id = id
                };
            }

            // Setting the state of an untracked stub attaches it first.
            context.Entry(localInfo).State = EntityState.Deleted;
            context.SaveChanges();
        }

        /// <summary>
        /// Update Entity
        /// </summary>
        /// <param name="record">Entid to Update</param>
        [ExceptionCallHandler(PolicyType.DataAccesLayerPolicy)]
        public override void Update(InterfaceInfo record)
        {
            InterfaceInfo localInfo = null;

            // An Id of 0 means the caller has no key yet. The tracked entity is then matched on
            // BuiltinId, Type, ModelId and ProjectId. Only tracked entities are searched; the
            // database is not queried.
            if (record.Id == 0)
            {
                localInfo = context.Interfaces.Local.Where(x => x.BuiltinId == record.BuiltinId && x.Type == record.Type &&
                                                            x.ModelId == record.ModelId && x.ProjectId == record.ProjectId)
                                                    .FirstOrDefault();
            }
            else
            {
                localInfo = context.Interfaces.Local.Where(x => x.Id == record.Id).FirstOrDefault();
            }

            if (localInfo != null)
            {
                // Copying the tracked key into the record keeps SetValues from trying to change
                // the key property, which EF rejects.
                record.Id = localInfo.Id;
                // Copies every scalar value of the record onto the tracked instance, so values
                // left unset on the record overwrite stored ones.
                context.Entry(localInfo).CurrentValues.SetValues(record);
            }
            else
            {
                // An untracked record is attached as Modified, so every column is written from the
                // record.
                context.Entry(record).State = EntityState.Modified;
            }

            context.SaveChanges();
        }

        /// <summary>
        /// List Interface data by filter
        /// </summary>
        /// <param name="filter">Filter for linq expression for list InterfaceInfo</param>
        /// <param name="statusId">status identifier for the object</param>
        /// <param name="typeConsole">type of console for the object</param>
        /// <returns>Listed Interface data objects by filter expression</returns>
        [ExceptionCallHandler(PolicyType.DataAccesLayerPolicy)]
        public List<InterfaceDataInfo> ListData(System.Linq.Expressions.Expression<Func<InterfaceInfo, bool>> filter, int statusId, RenlazaConsoleType typeConsole)
        {
            var interfaces = context.Interfaces.Where(filter);
            // Both joins are inner joins. An interface with no builtin, or with no status row for
            // this statusId and console type, is left out. An interface with several matching
            // status rows appears once per row.
            return interfaces.Join(context.InterfaceBuiltins, inte => inte.BuiltinId, bld => bld.Id, (inte, bld) => new { inte, bld })
                            .Join(context.InterfaceStatus.Where(sta => sta.StatusId == statusId && sta.ConsoleType == typeConsole), inte2 => inte2.inte.Id, sta => sta.InterfaceId, (inte2, sta) => new
                            {
                                inte2.inte.Id,
                                inte2.inte.Label,
                                inte2.bld.Member,
                                inte2.bld.Resource,
                                sta.Mandatory,
                                sta.Visible,
                                sta.Enable
                            })
                            .ToList()
                            .Select(y => new InterfaceDataInfo
                            {
                                InterfaceId = y.Id,
                                Label = y.Label,
                                Member = y.Member,
                                Resource = y.Resource,
                                Mandatory = y.Mandatory,
                                Visible = y.Visible,
                                Enable = y.Enable
                            })
                            .ToList();
        }

        /// <summary>
        /// Get Inteface by id
        /// </summary>
        /// <param name="id">Identifier for the object</param>
        /// <returns>Data fetched for the identifier</returns>
        [ExceptionCallHandler(PolicyType.DataAccesLayerPolicy)]
        public virtual InterfaceInfo GetObject(int id)
        {
            // The filter on Id runs in SQL before ToList. Null is returned when the id is absent
            // or its builtin is missing, because the join is inner. The result is detached from
            // the context, and Name is taken from the builtin's Resource.
            return context.Interfaces.Join(context.InterfaceBuiltins, inte => inte.BuiltinId, bld => bld.Id, (inte, bld) => new
                                     {
                                         inte.Id,
                                         Name = bld.Resource,
                                         inte.Label,
                                         inte.ProjectId,
                                         inte.ModelId,
                                         inte.Type,
                                         inte.BuiltinId
                                     })
                                     .Where(inte => inte.Id == id)
                                     .ToList()
                                     .Select(y => new InterfaceInfo
                                     {
                                         Id = y.Id,
                                         Name = y.Name,
                                         Label = y.Label,
                                         ProjectId = y.ProjectId,
                                         ModelId = y.ModelId,
                                         Type = y.Type,
                                         BuiltinId = y.BuiltinId
                                     })
                                     .FirstOrDefault();
        }

        /// <summary>
        /// return a list of interfaces
        /// </summary>
        /// <param name="filter">filter</param>
        /// <returns>the list</returns>
        [ExceptionCallHandler(PolicyType.DataAccesLayerPolicy)]
        public override List<InterfaceInfo> List(System.Linq.Expressions.Expression<Func<InterfaceInfo, bool>> filter = null)
        {
            // A null filter matches every interface.
            if (filter == null)
            {
                filter = x => true;
            }

            var interfaces = context.Interfaces.Where(filter);
            // The columns are projected to an anonymous type in SQL and the InterfaceInfo objects
            // are built in memory, because LINQ to Entities cannot construct a mapped entity type
            // inside a query. The returned objects are not tracked, so changes to them are not
            // saved by SaveChanges.
            return interfaces.Join(context.InterfaceBuiltins, inte => inte.BuiltinId, bld => bld.Id, (inte, bld) => new
                                     {
                                         inte.Id,
                                         Name = bld.Resource,
                                         inte.Label,
                                         inte.ProjectId,
                                         inte.ModelId,
                                         inte.Type,
                                         inte.BuiltinId
                                     })
                                     .ToList()
                                     .Select(y => new InterfaceInfo
                                     {
                                         Id = y.Id,
                                         Name = y.Name,
                                         Label = y.Label,
                                         ProjectId = y.ProjectId,
                                         ModelId = y.ModelId,
                                         Type = y.Type,
                                         BuiltinId = y.BuiltinId
                                     })
                                     .ToList();
        }

        /// <summary>
        /// Search the info of the interfaces by model
        /// </summary>
        /// <param name="type">Contains the type of the interface</param>
        /// <param name="modelId">Identifier for the model</param>
        /// <returns>the list of the model</returns>
        public List<InterfaceInfo> ListbyModel(RenlazaType type, int modelId)
        {
            // Type and ModelId both have to match. Interfaces with no builtin are dropped by the
            // join in List.
            return List(x => x.Type == type && x.ModelId == modelId);
        }

        /// <summary>
        /// Return a list of Interfaces Ids
        /// </summary>
        /// <param name="filter">Filter for linq expression for list InterfaceInfo</param>
        /// <returns>List of Ids</returns>
        [ExceptionCallHandler(PolicyType.DataAccesLayerPolicy)]
        public List<int> ListSearchIds(System.Linq.Expressions.Expression<Func<InterfaceInfo, bool>> filter = null)
        {
            if (filter == null)
            {
                filter = x => true;
            }

            return context.Interfaces.Where(filter).Select(x => x.Id.Value).ToList();
        }

        /// <summary>
        /// Return a list of Search Fields of the interfaces
        /// </summary>
        /// <param name="filter">Filter for linq expression for list InterfaceInfo</param>
        /// <param name="interfaceType">type of interface</param>
        /// <returns>Fetched Data</returns>
        [ExceptionCallHandler(PolicyType.DataAccesLayerPolicy)]
        public List<SearchField> ListSearchField(System.Linq.Expressions.Expression<Func<InterfaceInfo, bool>> filter = null, InterfaceType interfaceType = InterfaceType.Form)
        {
            if (filter == null)
            {
                filter = x => true;
            }

            var interfaces = context.Interfaces.Where(filter);
            // Builtins are kept only when their Id is listed in InterfaceTypes.InterfaceId for the
            // requested interfaceType. The Contains becomes a SQL subquery. Each SearchField.Id is
            // the builtin id, not the interface id.
            var list = interfaces.Join(context.InterfaceBuiltins.Where(x => context.InterfaceTypes.Where(y => y.InterfaceType == interfaceType).Select(y => y.InterfaceId).Contains(x.Id)), inte => inte.BuiltinId, bld => bld.Id, (inte, bld) => new
                                     {
                                         bld.Id,
                                         inte.Label,
                                         bld.Resource,
                                         bld.Member,
                                         bld.FieldType
                                     })
                                     .ToList()
                                     .Select(y => new SearchField
                                     {
                                         Id = y.Id,
                                         Name = string.IsNullOrEmpty(y.Label) ? y.Resource : y.Label,
                                         Member = y.Member,
                                         Type = y.FieldType
                                     })
                                     .ToList();

            return list;
        }

        /// <summary>
        /// Return a list of Search Fields by Project Identifier
        /// </summary>
        /// <param name="projectId">Identifier for the object</param>
        /// <param name="type">Type of the Interface</param>
        /// <param name="interfaceType">type of interface</param>
        /// <returns>Fetched Data</returns>
        public List<SearchField> ListSearchFieldbyProject(int projectId, RenlazaType type, InterfaceType interfaceType)
        {
            // The same builtin shows up once for each interface in the project that uses it.
            return ListSearchField(x => x.ProjectId == projectId && x.Type == type, interfaceType);
        }

        /// <summary>
        /// Return a list of Search Fields by Model Identifier
        /// </summary>
        /// <param name="modelId">Identifier for the object</param>
        /// <param name="type">Type of the Interface</param>
        /// <param name="interfaceType">type of interface</param>
        /// <returns>Fetched Data</returns>
        public List<SearchField> ListSearchFieldbyModel(int modelId, RenlazaType type, InterfaceType interfaceType)
        {
            return ListSearchField(x => x.ModelId == modelId && x.Type == type, interfaceType);
        }

        /// <summary>
        /// Function for listing the Operators
        /// </summary>
        /// <param name="type">Type of operator</param>
        /// <returns>List of data objects</returns>
        [ExceptionCallHandler(PolicyType.DataAccesLayerPolicy)]
        public List<SearchOperator> ListSearchOperators(FieldType type)
        {
            // A Contains subquery is used rather than a join, so an operator linked to the type by
            // several rows is still listed once.
            var opers = from x in context.InterfaceOperators
                        where context.InterfaceTypeOperators.Where(y => y.Type == type).Select(y => y.OperatorId).Contains(x.Id)
                        select x;
            return opers.ToList()
                        .Select(y => new SearchOperator
                        {
                            Id = y.Id,
                            Name = y.Name,
                            Value = y.Value
                        })
                        .ToList();
        }

        /// <summary>
        /// Function for listing the Constants
        /// </summary>
        /// <param name="type">Type of constant</param>
        /// <returns>List of data objects</returns>
        [ExceptionCallHandler(PolicyType.DataAccesLayerPolicy)]
        public List<SearchValue> ListSearchConstants(FieldType type)
        {
            // As with operators, a constant linked several times is returned once. The constant's
            // Value becomes SearchValue.Id.
            var opers = from x in context.InterfaceConstants
                        where context.InterfaceTypeConstants.Where(y => y.Type == type).Select(y => y.ConstantId).Contains(x.Id)
                        select x;
            return opers.ToList()
                        .Select(y => new SearchValue
                        {
                            Name = y.Name,
                            Id = y.Value
                        })
                        .ToList();
        }

        /// <summary>
        /// Return a list of recursive constants
        /// </summary>
        /// <param name="type">Type for search</param>
        /// <returns>List of SearchValue</returns>
        [ExceptionCallHandler(PolicyType.DataAccesLayerPolicy)]
        public List<SearchValue> ListSearchRecursiveConstants(FieldType type)
        {
            var opers = from x in context.InterfaceConstants
                        where context.InterfaceTypeConstants.Where(y => y.Type == type).Select(y => y.ConstantId).Contains(x.Id)
                        select x;

            return opers.ToList()
                        .Select(y => new SearchValue
                        {
                            Id = y.Value,
                            Name = y.Name
                        })
                        .ToList();
        }

        /// <summary>
        /// List filter functions by field type
        /// </summary>
        /// <param name="type">Type of field we wish to list</param>
        /// <returns>List of data objects</returns>
        [ExceptionCallHandler(PolicyType.DataAccesLayerPolicy)]
        public List<InterfaceFunctionInfo> ListSearchFunctions(FieldType type)
        {
            // These are returned as tracked entities, so edits to them are saved by the next
            // SaveChanges on this context.
            return context.InterfaceFunctions.Where(x => x.Type == type).ToList();
        }
    }
}
