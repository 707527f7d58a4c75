/*
 * Counts data-warehouse item rows for a chart, grouped by one chosen dimension and split further
 * by type, model and background colour. First it merges three filter clauses into one predicate
 * and applies it to the ItemDWLasts set. Each grouping case then runs the same steps. It filters
 * the rows, groups and counts them, and inner joins to Models for the model name. Next it left
 * joins to the dimension's own table for its id and name, and projects each result into ItemInfo
 * with the count stored in AddInt1. All six cases share the same filter and differ only in the key
 * column and the table they join.
 */
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using Renlaza.CMDB.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Se define la clase para todos los DAO de Items
    /// </summary>
    /// <typeparam name="TEntityType">Entidad que representa una iteracion</typeparam>
    public abstract partial class ItemDAO<TEntityType> : BaseDAO<TEntityType, QUAMELIOContext> where TEntityType : ItemInfo
    {
        /// <summary>
        /// Contarcion agrupades por estado
        /// </summary>
        /// <typeparam name="TSelectorType">Tipo de dato que se agrupara</typeparam>
        /// <param name="keySelector">Atributo que se listara</param>
        /// <param name="text">Texto especial</param>
        /// <param name="filter">Filtro personalizado</param>
        /// <param name="grouping">Agrupacion</param>
        /// <param name="projectIds">Proyectos</param>
        /// <param name="types">Tipo de dato</param>
        /// <param name="customerId">Cliente solicitante</param>
        /// <param name="companyId">Compañia a la que pertenece</param>
        /// <param name="ciId">Ci asociado</param>
        /// <param name="userId">Usuario del contexto</param>
        /// <param name="modelId">Id del modelo de la petición</param>
        /// <param name="level">Nivel de acceso</param>
        /// <param name="repository">Tipo de repositorio</param>
        /// <returns>Lista de items configuracion con el estado</returns>
        public List<ItemInfo> CountGroupByState<TSelectorType>(Expression<Func<ItemDWLastInfo, TSelectorType>> keySelector, string text, string filter, GroupingProperty grouping, int[] projectIds = null, RenlazaType[] types = null, int? customerId = null, int? companyId = null, int? ciId = null, int? userId = null, int? modelId = null, AccessLevel? level = AccessLevel.View, RepositoryType repository = RepositoryType.Production)
        {
            // The text clause, the parsed filter clause and the general scope clause are chained
            // with And, so a row must satisfy all three; the project, type, customer, company, CI,
            // user, model, level and repository arguments reach the query only through
            // GeneralClause.
            Expression<Func<TEntityType, bool>> where = WhereClause(text).And(ParsedClause(filter).And(GeneralClause(projectIds, types, customerId, companyId, ciId, userId, modelId, level, repository)));
            // The body and parameter are reused unchanged rather than rewritten, so
            // Expression.Lambda requires ItemDWLastInfo to be reference-assignable to the
            // parameter's TEntityType and throws ArgumentException when the type argument does not
            // allow that.
            Expression<Func<ItemDWLastInfo, bool>> dwExpression = Expression.Lambda<Func<ItemDWLastInfo, bool>>(where.Body, where.Parameters);

            // Stays null when grouping matches none of the cases below, so callers get null
            // instead of an empty list for an unhandled grouping value.
            List<ItemInfo> result = null;
            // The chosen case decides which item column defines a group and which table supplies
            // that group's display name and id.
            switch (grouping)
            {
                case GroupingProperty.AssignedTo:
                    // Items are bucketed by AuthorId together with Type, ModelId and
                    // BackgroundColorRgb, so one author can produce several rows. For example,
                    // three items of author 5 with type A in model 2 and two with type B in model
                    // 2 give two rows, counted 3 and 2. The Join to Models is inner, so a bucket
                    // whose ModelId has no model is dropped. The GroupJoin with DefaultIfEmpty and
                    // SelectMany is a left join, so a bucket with no matching user still yields
                    // one row with empty user fields.
                    var groupExpression = context
                        .ItemDWLasts
                        .Where(dwExpression)
                        .GroupBy(x => new { x.AuthorId, x.Type, x.ModelId, x.BackgroundColorRgb }, x => x)
                        .Select(itm => new
                        {
                            itm.Key,
                            Count = itm.Count()
                        })
                        .Join(context.Models, itm => itm.Key.ModelId, mod => mod.Id, (itm, mod) => new { itm, modelId = mod.Id, modelName = mod.Name })
                        .GroupJoin(context.Users, usr => usr.itm.Key.AuthorId, aut => aut.Id, (usr, aut) => new { usr, aut = aut.DefaultIfEmpty() })
                        .SelectMany(z => z.aut.Select(m => new
                        {
                            usr = z.aut,
                            backgroundColor = z.usr.itm.Key.BackgroundColorRgb,
                            userName = m.Name,
                            userId = m.Id,
                            modelId = z.usr.modelId,
                            modelName = z.usr.modelName,
                            type = z.usr.itm.Key.Type,
                            count = z.usr.itm.Count
                        }
                        ));

                    // The query executes at ToList; the int? casts let an id come back null when
                    // the left join found no match, and TypeName is filled from Type's ToString.
                    result = groupExpression.Select(x => new ItemInfo
                    {
                        AuthorId = (int?)x.userId,
                        AuthorName = x.userName,
                        AddInt1 = (int?)x.count,
                        BackgroundColorRgb = x.backgroundColor,
                        ModelId = (int?)x.modelId,
                        ModelName = x.modelName,
                        Type = x.type,
                        TypeName = x.type.ToString()
                    }).ToList();
                    break;
                // Keyed on CiId and left-joined to CIDWLasts, so items without a CI, or with a
                // CiId absent from CIDWLasts, still form a row whose CI id and name are empty.
                case GroupingProperty.ConfigurationItem:
                    var ciGroupExpression = context
                        .ItemDWLasts
                        .Where(dwExpression)
                        .GroupBy(x => new { x.CiId, x.Type, x.ModelId, x.BackgroundColorRgb}, x => x)
                        .Select(itm => new
                        {
                            itm.Key,
                            Count = itm.Count()
                        })
                        .Join(context.Models, itm => itm.Key.ModelId, mod => mod.Id, (itm, mod) => new { itm, modelId = mod.Id, modelName = mod.Name })
                        .GroupJoin(context.CIDWLasts, c => c.itm.Key.CiId, ci => ci.Id, (c, ci) => new { c, ci = ci.DefaultIfEmpty() })
                        .SelectMany(z => z.ci.Select(m => new
                        {
                            c = z.ci,
                            backgroundColor = z.c.itm.Key.BackgroundColorRgb,
                            ciName = m.Name,
                            ciId = m.Id,
                            modelId = z.c.modelId,
                            modelName = z.c.modelName,
                            type = z.c.itm.Key.Type,
                            count = z.c.itm.Count
                        }
                        ));


                    // The colour comes from the bucket key, so items of one CI that carry
                    // different colours stay in separate rows with separate counts.
                    result = ciGroupExpression.Select(x => new ItemInfo
                    {
                        BackgroundColorRgb = x.backgroundColor,
                        CiId = (int?)x.ciId,
                        CiName = x.ciName,
                        AddInt1 = (int?)x.count,
                        ModelId = (int?)x.modelId,
                        ModelName = x.modelName,
                        Type = x.type,
                        TypeName = x.type.ToString()
                    }).ToList();
                    break;
                case GroupingProperty.Company:
                    // As in the other cases, Models is inner joined first, so items whose ModelId
                    // has no model are not counted in any row.
                    var companyGroupExpression = context
                        .ItemDWLasts
                        .Where(dwExpression)
                        .GroupBy(x => new { x.CompanyId, x.Type, x.ModelId, x.BackgroundColorRgb }, x => x)
                        .Select(itm => new
                        {
                            itm.Key,
                            Count = itm.Count()
                        })
                        .Join(context.Models, itm => itm.Key.ModelId, mod => mod.Id, (itm, mod) => new { itm, modelId = mod.Id, modelName = mod.Name })
                        .GroupJoin(context.Companies, cpny => cpny.itm.Key.CompanyId, co => co.Id, (cpny, co) => new { cpny, co = co.DefaultIfEmpty() })
                        .SelectMany(z => z.co.Select(m => new
                        {
                            cpny = z.co,
                            backgroundColor = z.cpny.itm.Key.BackgroundColorRgb,
                            companyName = m.Name,
                            companyId = m.Id,
                            modelId = z.cpny.modelId,
                            modelName = z.cpny.modelName,
                            type = z.cpny.itm.Key.Type,
                            count = z.cpny.itm.Count
                        }
                        ));

                    // Company id and name come from the joined company row, so both are null for a
                    // bucket whose CompanyId value matches no company, even when the items carried
                    // a value.
                    result = companyGroupExpression.Select(x => new ItemInfo
                    {
                        BackgroundColorRgb = x.backgroundColor,
                        CompanyId = (int?)x.companyId,
                        CompanyName = x.companyName,
                        AddInt1 = (int?)x.count,
                        ModelId = (int?)x.modelId,
                        ModelName = x.modelName,
                        Type = x.type,
                        TypeName = x.type.ToString()
                    }).ToList();

                    break;
                case GroupingProperty.Customer:
                    // CustomerId is matched against Users, so the customer name returned is the
                    // matching user's Name.
                    var customerGroupExpression = context
                        .ItemDWLasts
                        .Where(dwExpression)
                        .GroupBy(x => new { x.CustomerId, x.Type, x.ModelId, x.BackgroundColorRgb }, x => x)
                        .Select(itm => new
                        {
                            itm.Key,
                            Count = itm.Count()
                        })
                        .Join(context.Models, itm => itm.Key.ModelId, mod => mod.Id, (itm, mod) => new { itm, modelId = mod.Id, modelName = mod.Name })
                        .GroupJoin(context.Users, usr => usr.itm.Key.CustomerId, aut => aut.Id, (usr, aut) => new { usr, aut = aut.DefaultIfEmpty() })
                        .SelectMany(z => z.aut.Select(m => new
                        {
                            usr = z.aut,
                            backgroundColor = z.usr.itm.Key.BackgroundColorRgb,
                            customerName = m.Name,
                            customerId = m.Id,
                            modelId = z.usr.modelId,
                            modelName = z.usr.modelName,
                            type = z.usr.itm.Key.Type,
                            count = z.usr.itm.Count
                        }
                        ));

                    // Apart from the customer fields, each row is built exactly as in the other
                    // cases, with the bucket count in AddInt1.
                    result = customerGroupExpression.Select(x => new ItemInfo
                    {
                        BackgroundColorRgb = x.backgroundColor,
                        CustomerId = (int?)x.customerId,
                        CustomerName = x.customerName,
                        AddInt1 = (int?)x.count,
                        ModelId = (int?)x.modelId,
                        ModelName = x.modelName,
                        Type = x.type,
                        TypeName = x.type.ToString()
                    }).ToList();
                    break;
                case GroupingProperty.Responsible:
                    // Keyed on ResponsibleId and resolved through Users; the AssignedTo, Customer
                    // and Responsible cases differ only in which item column feeds the key.
                    var responsibleGroupExpression = context
                       .ItemDWLasts
                       .Where(dwExpression)
                       .GroupBy(x => new { x.ResponsibleId, x.Type, x.ModelId, x.BackgroundColorRgb }, x => x)
                       .Select(itm => new
                       {
                           itm.Key,
                           Count = itm.Count()
                       })
                       .Join(context.Models, itm => itm.Key.ModelId, mod => mod.Id, (itm, mod) => new { itm, modelId = mod.Id, modelName = mod.Name })
                        .GroupJoin(context.Users, usr => usr.itm.Key.ResponsibleId, aut => aut.Id, (usr, aut) => new { usr, aut = aut.DefaultIfEmpty() })
                       .SelectMany(z => z.aut.Select(m => new
                       {
                           usr = z.aut,
                           backgroundColor = z.usr.itm.Key.BackgroundColorRgb,
                           responsibleName = m.Name,
                           responsibleId = m.Id,
                           modelId = z.usr.modelId,
                           modelName = z.usr.modelName,
                           type = z.usr.itm.Key.Type,
                           count = z.usr.itm.Count
                       }));

                    // ResponsibleId is read from the joined user, not from the key, so it is null
                    // when no user matched.
                    result = responsibleGroupExpression.Select(x => new ItemInfo
                    {
                        BackgroundColorRgb = x.backgroundColor,
                        ResponsibleId = (int?)x.responsibleId,
                        ResponsibleName = x.responsibleName,
                        AddInt1 = (int?)x.count,
                        ModelId = (int?)x.modelId,
                        ModelName = x.modelName,
                        Type = x.type,
                        TypeName = x.type.ToString()
                    }).ToList();
                    break;
                case GroupingProperty.State:
                    // Here the row colour is taken from the joined state's BackgroundColorRgb
                    // instead of the bucket key, yet the key still includes the item colour. If
                    // one state's items carry two colours, such as red and blue, the result holds
                    // two rows for that state with the same state colour and separate counts.
                    var stateGroupExpression = context
                        .ItemDWLasts
                        .Where(dwExpression)
                        .GroupBy(x => new { x.StateId, x.Type, x.ModelId, x.BackgroundColorRgb }, x => x)
                        .Select(itm => new
                        {
                            itm.Key,
                            Count = itm.Count()
                        })
                        .Join(context.Models, itm => itm.Key.ModelId, mod => mod.Id, (itm, mod) => new { itm, modelId = mod.Id, modelName = mod.Name })
                        .GroupJoin(context.Status, s => s.itm.Key.StateId, st => st.Id, (s, st) => new { s, st = st.DefaultIfEmpty() })
                        .SelectMany(z => z.st.Select(m => new
                        {
                            s = z.st,
                            backgroundColor = m.BackgroundColorRgb,
                            stateName = m.Name,
                            stateId = m.Id,
                            modelId = z.s.modelId,
                            modelName = z.s.modelName,
                            type = z.s.itm.Key.Type,
                            count = z.s.itm.Count
                        }
                        ));

                    // StateId, StateName and the colour are all null for a bucket whose StateId
                    // has no Status row, because all three come from the left-joined state.
                    result = stateGroupExpression.Select(x => new ItemInfo
                    {
                        BackgroundColorRgb = x.backgroundColor,
                        StateId = (int?)x.stateId,
                        StateName = x.stateName,
                        AddInt1 = (int?)x.count,
                        ModelId = (int?)x.modelId,
                        ModelName = x.modelName,
                        Type = x.type,
                        TypeName = x.type.ToString()
                    }).ToList();
                    break;
            };

            // Holds the projected rows, or an empty list when no item passes the filter or
            // survives the model join, or null when the grouping value was not handled.
            return result;
        }
    }
}
