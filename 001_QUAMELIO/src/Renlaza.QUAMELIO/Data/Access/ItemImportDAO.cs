/*
 * Reads rows from the staged import table through the context's ItemImports set. Apart from the
 * by-id lookups and Truncate, every query filters by project and type. Most methods follow one
 * pattern: filter, project a few columns into an anonymous type, run Distinct in the database,
 * materialize with ToList, then copy each row into a new ItemImportInfo in memory, so results
 * carry only the projected fields. The "Mappers" methods pair old identifiers with new ones, the
 * plain list methods pair an old identifier with a display name, and Truncate empties the whole
 * table with raw SQL.
 */
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Data access for ItemImportInfo rows, built on the shared base DAO with the QUAMELIO context
    /// passed to the constructor.
    /// </summary>
    public class ItemImportDAO : BaseDAO<ItemImportInfo, QUAMELIOContext>
    {
        /// <summary> Constructor
        /// </summary>
        /// <param name="context"> Contexto de trabajo </param>
        public ItemImportDAO(QUAMELIOContext context) : base(context)
        {
        }

        /// <summary>
        /// Orders the rows matching the id by ModifiedDate, newest first, and returns the first
        /// one, or null when no row has that id.
        /// </summary>
        public ItemImportInfo GetLast(int id)
        {
            return context.ItemImports.Where(x => x.Id == id).OrderByDescending(x => x.ModifiedDate).FirstOrDefault();
        }

        /// <summary>
        /// Returns whole entities for the project and type, with every column filled, unlike the
        /// projecting methods below.
        /// </summary>
        public List<ItemImportInfo> List(int projectId, RenlazaType type)
        {
            return context.ItemImports.Where(x => x.ProjectId == projectId && x.Type == type).ToList();
        }
        /// <summary>
        /// Returns whole entities with the given id and no ordering; the list is empty when none
        /// match.
        /// </summary>
        public List<ItemImportInfo> ListbyId(int id)
        {
            return context.ItemImports.Where(x => x.Id == id).ToList();
        }
        /// <summary>
        /// Only rows whose ServiceId is set take part, so category pairs without a new service are
        /// left out. Distinct runs over all four ids: two rows with the same OldCategoryId,
        /// CategoryId, OldServiceId and ServiceId give one entry, while a change in any one of them
        /// gives two. The ToList between the two Selects moves the second projection into memory,
        /// because LINQ to Entities does not allow mapping straight to the entity type inside the
        /// query.
        /// </summary>
        public List<ItemImportInfo> ListCategoriesMappers(int projectId, RenlazaType type)
        {
            var query = context.ItemImports.Where(x => x.ProjectId == projectId && x.Type == type && x.ServiceId != null);
            return query.Select(x => new
            {
                x.OldCategoryId,
                x.CategoryId,
                x.OldServiceId,
                x.ServiceId,
            }).Distinct().ToList().Select(x => new ItemImportInfo
            {
                OldCategoryId = x.OldCategoryId,
                CategoryId = x.CategoryId,
                OldServiceId = x.OldServiceId,
                ServiceId = x.ServiceId,
            }).ToList();
        }
        /// <summary>
        /// ModelId is part of the distinct key, so one old-to-new state pair used under two models
        /// gives two entries. For example, old 5 to new 9 under models 1 and 2 gives two items.
        /// There is no null filter here, so rows with no new StateId still give pairs.
        /// </summary>
        public List<ItemImportInfo> ListStatesMappers(int projectId, RenlazaType type)
        {
            var query = context.ItemImports.Where(x => x.ProjectId == projectId && x.Type == type);
            return query.Select(x => new
            {
                x.OldStateId,
                x.StateId,
                x.ModelId,
            }).Distinct().ToList().Select(x => new ItemImportInfo
            {
                OldStateId = x.OldStateId,
                StateId = x.StateId,
                ModelId = x.ModelId
            }).ToList();
        }
        /// <summary>
        /// Distinct old-to-new impact pairs for the project and type. A pair whose new ImpactId is
        /// null is still returned.
        /// </summary>
        public List<ItemImportInfo> ListImpactsMappers(int projectId, RenlazaType type)
        {
            var query = context.ItemImports.Where(x => x.ProjectId == projectId && x.Type == type);
            return query.Select(x => new
            {
                x.OldImpactId,
                x.ImpactId,
            }).Distinct().ToList().Select(x => new ItemImportInfo
            {
                OldImpactId = x.OldImpactId,
                ImpactId = x.ImpactId
            }).ToList();
        }
        /// <summary>
        /// Distinct old-to-new urgency pairs. Same shape as the impact mapper, with no filter on
        /// null targets.
        /// </summary>
        public List<ItemImportInfo> ListUrgenciesMappers(int projectId, RenlazaType type)
        {
            var query = context.ItemImports.Where(x => x.ProjectId == projectId && x.Type == type);
            return query.Select(x => new
            {
                x.OldUrgencyId,
                x.UrgencyId,
            }).Distinct().ToList().Select(x => new ItemImportInfo
            {
                OldUrgencyId = x.OldUrgencyId,
                UrgencyId = x.UrgencyId
            }).ToList();
        }
        /// <summary>
        /// Distinct old-to-new priority pairs, built the same way as the other single-pair mappers.
        /// </summary>
        public List<ItemImportInfo> ListPrioritiesMappers(int projectId, RenlazaType type)
        {
            var query = context.ItemImports.Where(x => x.ProjectId == projectId && x.Type == type);
            return query.Select(x => new
            {
                x.OldPriorityId,
                x.PriorityId,
            }).Distinct().ToList().Select(x => new ItemImportInfo
            {
                OldPriorityId = x.OldPriorityId,
                PriorityId = x.PriorityId
            }).ToList();
        }

        /// <summary>
        /// Distinct old-to-new registry type pairs for the project and type.
        /// </summary>
        public List<ItemImportInfo> ListRegistryTypesMappers(int projectId, RenlazaType type)
        {
            var query = context.ItemImports.Where(x => x.ProjectId == projectId && x.Type == type);
            return query.Select(x => new
            {
                x.OldRegistryTypeId,
                x.RegistryTypeId,
            }).Distinct().ToList().Select(x => new ItemImportInfo
            {
                OldRegistryTypeId = x.OldRegistryTypeId,
                RegistryTypeId = x.RegistryTypeId
            }).ToList();
        }

        /// <summary>
        /// Distinct old-to-new SLA id pairs. Every other field of each result keeps its default
        /// value.
        /// </summary>
        public List<ItemImportInfo> ListSlasMappers(int projectId, RenlazaType type)
        {
            var query = context.ItemImports.Where(x => x.ProjectId == projectId && x.Type == type);
            return query.Select(x => new
            {
                x.OldSlaId,
                x.SlaId,
            }).Distinct().ToList().Select(x => new ItemImportInfo
            {
                OldSlaId = x.OldSlaId,
                SlaId = x.SlaId
            }).ToList();
        }
        /// <summary>
        /// Distinct old-to-new UC id pairs, built the same way as the SLA mapper.
        /// </summary>
        public List<ItemImportInfo> ListUcsMappers(int projectId, RenlazaType type)
        {
            var query = context.ItemImports.Where(x => x.ProjectId == projectId && x.Type == type);
            return query.Select(x => new
            {
                x.OldUcId,
                x.UcId,
            }).Distinct().ToList().Select(x => new ItemImportInfo
            {
                OldUcId = x.OldUcId,
                UcId = x.UcId
            }).ToList();
        }
        /// <summary>
        /// Distinct old-to-new OLA id pairs, built the same way as the SLA mapper.
        /// </summary>
        public List<ItemImportInfo> ListOlasMappers(int projectId, RenlazaType type)
        {
            var query = context.ItemImports.Where(x => x.ProjectId == projectId && x.Type == type);
            return query.Select(x => new
            {
                x.OldOlaId,
                x.OlaId,
            }).Distinct().ToList().Select(x => new ItemImportInfo
            {
                OldOlaId = x.OldOlaId,
                OlaId = x.OlaId
            }).ToList();
        }

        /// <summary>
        /// Unlike ListCategoriesMappers, this does not require ServiceId, so every staged category
        /// appears. Distinct covers ids, names and hierarchy text together, so one OldCategoryId
        /// with two different hierarchy strings gives two entries.
        /// </summary>
        public List<ItemImportInfo> ListCategories(int projectId, RenlazaType type)
        {
            var query = context.ItemImports.Where(x => x.ProjectId == projectId && x.Type == type);
            return query.Select(x => new
            {
                x.OldCategoryId,
                CategoryName = x.CategoryName,
                CategoryHierarchy = x.CategoryHierarchy,
                x.OldServiceId,
                ServiceName = x.ServiceName,
            }).Distinct().ToList().Select(x => new ItemImportInfo
            {
                OldCategoryId = x.OldCategoryId,
                CategoryName = x.CategoryName,
                CategoryHierarchy = x.CategoryHierarchy,
                OldServiceId = x.OldServiceId,
                ServiceName = x.ServiceName,
            }).ToList();
        }
        /// <summary>
        /// Distinct ModelId and ModelName pairs. A model id staged with two spellings of its name
        /// appears twice.
        /// </summary>
        public List<ItemImportInfo> ListModels(int projectId, RenlazaType type)
        {
            var query = context.ItemImports.Where(x => x.ProjectId == projectId && x.Type == type);
            return query.Select(x => new
            {
                x.ModelId,
                ModelName = x.ModelName
            }).Distinct().ToList().Select(x => new ItemImportInfo
            {
                ModelId = x.ModelId,
                ModelName = x.ModelName
            }).ToList();
        }
        /// <summary>
        /// Distinct old state ids with their names. No new StateId is included, so the results
        /// cannot be used as a mapping.
        /// </summary>
        public List<ItemImportInfo> ListSates(int projectId, RenlazaType type)
        {
            var query = context.ItemImports.Where(x => x.ProjectId == projectId && x.Type == type);
            return query.Select(x => new
            {
                x.OldStateId,
                StateName = x.StateName
            }).Distinct().ToList().Select(x => new ItemImportInfo
            {
                OldStateId = x.OldStateId,
                StateName = x.StateName
            }).ToList();
        }

        /// <summary>
        /// Distinct old impact ids with their names, for listing the source values of the import.
        /// </summary>
        public List<ItemImportInfo> ListImpacts(int projectId, RenlazaType type)
        {
            var query = context.ItemImports.Where(x => x.ProjectId == projectId && x.Type == type);
            return query.Select(x => new
            {
                x.OldImpactId,
                ImpactName = x.ImpactName
            }).Distinct().ToList().Select(x => new ItemImportInfo
            {
                OldImpactId = x.OldImpactId,
                ImpactName = x.ImpactName
            }).ToList();
        }

        /// <summary>
        /// Distinct old urgency ids with their names.
        /// </summary>
        public List<ItemImportInfo> ListUrgencies(int projectId, RenlazaType type)
        {
            var query = context.ItemImports.Where(x => x.ProjectId == projectId && x.Type == type);
            return query.Select(x => new
            {
                x.OldUrgencyId,
                UrgencyName = x.UrgencyName
            }).Distinct().ToList().Select(x => new ItemImportInfo
            {
                OldUrgencyId = x.OldUrgencyId,
                UrgencyName = x.UrgencyName
            }).ToList();
        }
        /// <summary>
        /// Distinct old priority ids with their names.
        /// </summary>
        public List<ItemImportInfo> ListPriorities(int projectId, RenlazaType type)
        {
            var query = context.ItemImports.Where(x => x.ProjectId == projectId && x.Type == type);
            return query.Select(x => new
            {
                x.OldPriorityId,
                PriorityName = x.PriorityName
            }).Distinct().ToList().Select(x => new ItemImportInfo
            {
                OldPriorityId = x.OldPriorityId,
                PriorityName = x.PriorityName
            }).ToList();
        }

        /// <summary>
        /// Distinct old registry type ids with their names.
        /// </summary>
        public List<ItemImportInfo> ListRegistryTypes(int projectId, RenlazaType type)
        {
            var query = context.ItemImports.Where(x => x.ProjectId == projectId && x.Type == type);
            return query.Select(x => new
            {
                x.OldRegistryTypeId,
                RegistryTypeName = x.RegistryTypeName
            }).Distinct().ToList().Select(x => new ItemImportInfo
            {
                OldRegistryTypeId = x.OldRegistryTypeId,
                RegistryTypeName = x.RegistryTypeName
            }).ToList();
        }

        /// <summary>
        /// Distinct old SLA ids with their names.
        /// </summary>
        public List<ItemImportInfo> ListSlas(int projectId, RenlazaType type)
        {
            var query = context.ItemImports.Where(x => x.ProjectId == projectId && x.Type == type);
            return query.Select(x => new
            {
                x.OldSlaId,
                SlaName = x.SlaName
            }).Distinct().ToList().Select(x => new ItemImportInfo
            {
                OldSlaId = x.OldSlaId,
                SlaName = x.SlaName
            }).ToList();
        }
        /// <summary>
        /// Distinct old UC ids with their names.
        /// </summary>
        public List<ItemImportInfo> ListUcs(int projectId, RenlazaType type)
        {
            var query = context.ItemImports.Where(x => x.ProjectId == projectId && x.Type == type);
            return query.Select(x => new
            {
                x.OldUcId,
                UcName = x.UcName
            }).Distinct().ToList().Select(x => new ItemImportInfo
            {
                OldUcId = x.OldUcId,
                UcName = x.UcName
            }).ToList();
        }
        /// <summary>
        /// Distinct old OLA ids with their names.
        /// </summary>
        public List<ItemImportInfo> ListOlas(int projectId, RenlazaType type)
        {
            var query = context.ItemImports.Where(x => x.ProjectId == projectId && x.Type == type);
            return query.Select(x => new
            {
                x.OldOlaId,
                OlaName = x.OlaName
            }).Distinct().ToList().Select(x => new ItemImportInfo
            {
                OldOlaId = x.OldOlaId,
                OlaName = x.OlaName
            }).ToList();
        }
        /// <summary>
        /// The query has no OrderBy, so the database chooses which matching row comes back. It
        /// returns null when the project and type have no staged rows.
        /// </summary>
        public ItemImportInfo GetFirst(int projectId, RenlazaType type)
        {
            return context.ItemImports.Where(x => x.ProjectId == projectId && x.Type == type).FirstOrDefault();
        }
        /// <summary>
        /// Removes every row in the table for all projects and types, not only one import. The
        /// table name is written out here, so it must match the table the ItemImports set maps to.
        /// </summary>
        public void Truncate()
        {
            try
            {
                // TRUNCATE goes straight to the database through the context's Database object and
                // does not pass through the change tracker.
                context.Database.ExecuteSqlCommand("TRUNCATE TABLE QUAMELIO_ITEM_IMP");
            }
            catch (Exception)
            {
            }
        }
    }
}
