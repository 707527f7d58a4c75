/*
 * Reads open cases together with the display names of their related records. GetCompleteObject
 * loads one case with every name and its state's colour and final flag. ListbyParent and
 * ListbyChild both go through ListbyRelation, passing which side of the relation the case is on
 * and whether it is the target. Both paths run the joined query in the database first, then build
 * each ItemOpened from the loaded row in memory. The only state they share is the inherited
 * context.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Acceso a datos de los casos abiertos.
    /// </summary>
    public partial class ItemOpenedDAO : ItemDAO<ItemOpened>
    {
        /// <summary>
        /// Obtiene un caso abierto completo: el caso con los nombres de sus datos relacionados
        /// y el indicador de estado final.
        /// </summary>
        /// <param name="id">Identificador del caso</param>
        /// <returns>Caso completo o null si no esta abierto</returns>
        [ExceptionCallHandler]
        public ItemOpened GetCompleteObject(int id)
        {
            // Every join here is a group join followed by DefaultIfEmpty, which makes it a left
            // outer join: a case whose related row is missing is still returned, with a null name
            // in that column. The (int?) cast lets a nullable foreign key be compared with a
            // non-null id, and a null key matches nothing. Users is joined four times
            // (responsible, author, modifier, customer), CatalogValues three times, and SlaOpeneds
            // three times. AsNoTracking keeps the loaded case out of the context's change
            // tracking.
            var query = from item in this.context.ItemsOpened.AsNoTracking().Where(x => x.Id == id)
                        join state in this.context.Status on item.StateId equals (int?)state.Id into states
                        from state in states.DefaultIfEmpty()
                        join project in this.context.Projects on item.ProjectId equals (int?)project.Id into projects
                        from project in projects.DefaultIfEmpty()
                        join model in this.context.Models on item.ModelId equals (int?)model.Id into models
                        from model in models.DefaultIfEmpty()
                        join service in this.context.ServiceOpened on item.ServiceId equals (int?)service.Id into services
                        from service in services.DefaultIfEmpty()
                        join category in this.context.CategoriesOpened on item.CategoryId equals (int?)category.Id into categories
                        from category in categories.DefaultIfEmpty()
                        join grp in this.context.Groups on item.GroupId equals (int?)grp.Id into groups
                        from grp in groups.DefaultIfEmpty()
                        join responsible in this.context.Users on item.ResponsibleId equals (int?)responsible.Id into responsibles
                        from responsible in responsibles.DefaultIfEmpty()
                        join author in this.context.Users on item.AuthorId equals (int?)author.Id into authors
                        from author in authors.DefaultIfEmpty()
                        join modifier in this.context.Users on item.ModifierId equals (int?)modifier.Id into modifiers
                        from modifier in modifiers.DefaultIfEmpty()
                        join customer in this.context.Users on item.CustomerId equals (int?)customer.Id into customers
                        from customer in customers.DefaultIfEmpty()
                        join company in this.context.Companies on item.CompanyId equals (int?)company.Id into companies
                        from company in companies.DefaultIfEmpty()
                        join reason in this.context.Reasons on item.ReasonId equals (int?)reason.Id into reasons
                        from reason in reasons.DefaultIfEmpty()
                        join priority in this.context.CatalogValues on item.PriorityId equals (int?)priority.Id into priorities
                        from priority in priorities.DefaultIfEmpty()
                        join impact in this.context.CatalogValues on item.ImpactId equals (int?)impact.Id into impacts
                        from impact in impacts.DefaultIfEmpty()
                        join urgency in this.context.CatalogValues on item.UrgencyId equals (int?)urgency.Id into urgencies
                        from urgency in urgencies.DefaultIfEmpty()
                        join sla in this.context.SlaOpeneds on item.SlaId equals (int?)sla.Id into slas
                        from sla in slas.DefaultIfEmpty()
                        join ola in this.context.SlaOpeneds on item.OlaId equals (int?)ola.Id into olas
                        from ola in olas.DefaultIfEmpty()
                        join uc in this.context.SlaOpeneds on item.UcId equals (int?)uc.Id into ucs
                        from uc in ucs.DefaultIfEmpty()
                        join ci in this.context.CIOpeneds on item.CiId equals (int?)ci.Id into cis
                        from ci in cis.DefaultIfEmpty()
                        select new
                        {
                            // When no state matches, every state column is null, so FinalStatus is
                            // cast to a nullable type to receive that null rather than fail when
                            // the row is materialized.
                            item,
                            StateName = state.Name,
                            state.BackgroundColorRgb,
                            FinalStatus = (int?)state.Final,
                            ProjectName = project.Name,
                            ModelName = model.Name,
                            ServiceName = service.Name,
                            CategoryName = category.Name,
                            GroupName = grp.Name,
                            ResponsibleName = responsible.Name,
                            AuthorName = author.Name,
                            ModifierName = modifier.Name,
                            CustomerName = customer.Name,
                            CompanyName = company.Name,
                            ReasonName = reason.Name,
                            PriorityName = priority.Value,
                            ImpactName = impact.Value,
                            UrgencyName = urgency.Value,
                            SlaName = sla.Name,
                            OlaName = ola.Name,
                            UcName = uc.Name,
                            CiName = ci.Name
                        };

            // ToList runs the query in the database. The ItemOpened objects are then built in
            // memory, because LINQ to Entities cannot translate a constructor that takes
            // arguments. FirstOrDefault returns null when no open case has this id.
            return query.ToList()
                .Select(z => new ItemOpened(z.item)
                {
                    StateName = z.StateName,
                    BackgroundColorRgb = z.BackgroundColorRgb,
                    FinalStatus = z.FinalStatus,
                    ProjectName = z.ProjectName,
                    ModelName = z.ModelName,
                    ServiceName = z.ServiceName,
                    CategoryName = z.CategoryName,
                    GroupName = z.GroupName,
                    ResponsibleName = z.ResponsibleName,
                    AuthorName = z.AuthorName,
                    ModifierName = z.ModifierName,
                    CustomerName = z.CustomerName,
                    CompanyName = z.CompanyName,
                    ReasonName = z.ReasonName,
                    PriorityName = z.PriorityName,
                    ImpactName = z.ImpactName,
                    UrgencyName = z.UrgencyName,
                    SlaName = z.SlaName,
                    OlaName = z.OlaName,
                    UcName = z.UcName,
                    CiName = z.CiName
                })
                .FirstOrDefault();
        }

        /// <summary>
        /// Lista los casos abiertos hijos en las relaciones dadas, con el nombre de la relacion y de su estado.
        /// </summary>
        /// <param name="query">Casos a consultar</param>
        /// <param name="relationFilter">Relaciones</param>
        /// <returns>Lista de casos</returns>
        public override List<ItemOpened> ListbyParent(IQueryable<ItemOpened> query, IQueryable<RelationInfo> relationFilter)
        {
            // Matches the case against the relation's ChildId, so the returned cases are the
            // children. With isTarget set to true, each case is labelled with the relation type's
            // TargetName. For example, given a relation with parent 10 and child 20, case 20 is
            // listed under TargetName.
            return this.ListbyRelation(query, relationFilter, y => y.ChildId, true);
        }

        /// <summary>
        /// Lista los casos abiertos padres en las relaciones dadas, con el nombre de la relacion y de su estado.
        /// </summary>
        /// <param name="query">Casos a consultar</param>
        /// <param name="relationFilter">Relaciones</param>
        /// <returns>Lista de casos</returns>
        public override List<ItemOpened> ListbyChild(IQueryable<ItemOpened> query, IQueryable<RelationInfo> relationFilter)
        {
            // Matches the case against the relation's ParentId, so the returned cases are the
            // parents. With isTarget set to false, each case is labelled with the relation type's
            // SourceName.
            return this.ListbyRelation(query, relationFilter, y => y.ParentId, false);
        }

        /// <summary>
        /// Lista los casos que estan en el lado dado de las relaciones.
        /// </summary>
        /// <param name="query">Casos a consultar</param>
        /// <param name="relationFilter">Relaciones</param>
        /// <param name="itemKey">Lado de la relacion que es el caso</param>
        /// <param name="isTarget">Indica si el caso es el destino de la relacion</param>
        /// <returns>Lista de casos</returns>
        private List<ItemOpened> ListbyRelation(IQueryable<ItemOpened> query, IQueryable<RelationInfo> relationFilter, Expression<Func<RelationInfo, int>> itemKey, bool isTarget)
        {
            // The first join is an inner join, so cases that are in no given relation are dropped,
            // and a case that is in two relations appears twice, once for each. The join to
            // RelationTypes is also inner, so a relation whose TypeId matches no type removes that
            // row. The join to Status is a left join through GroupJoin, SelectMany and
            // DefaultIfEmpty, so a case with no state is kept with a null StateName and colour.
            // After ToList, isTarget picks which name of the relation type becomes
            // RegistryTypeName.
            return query.Join(relationFilter, x => x.Id, itemKey, (x, y) => new { x, y.TypeId })
                .Join(this.context.RelationTypes, z => z.TypeId, t => (int?)t.Id, (z, t) => new { z.x, z.TypeId, t.SourceName, t.TargetName })
                .GroupJoin(this.context.Status, z => z.x.StateId, s => (int?)s.Id, (z, s) => new { z, s = s.DefaultIfEmpty() })
                .SelectMany(z => z.s.Select(s => new { z.z.x, z.z.TypeId, z.z.SourceName, z.z.TargetName, StateName = s.Name, s.BackgroundColorRgb }))
                .ToList()
                .Select(z => new ItemOpened(z.x)
                {
                    RegistryTypeId = z.TypeId,
                    RegistryTypeName = isTarget ? z.TargetName : z.SourceName,
                    StateName = z.StateName,
                    BackgroundColorRgb = z.BackgroundColorRgb
                })
                .ToList();
        }
    }
}
