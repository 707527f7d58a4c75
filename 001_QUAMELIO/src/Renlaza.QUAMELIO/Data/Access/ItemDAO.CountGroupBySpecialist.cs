using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.CMDB.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// acceso a datos para las entidades de tio Item
    /// </summary>
    /// <typeparam name="TEntityType">Tipo de entidad item</typeparam>
    public abstract partial class ItemDAO<TEntityType> : ASMS.Data.Access.BaseDAO<TEntityType, Data.Context.QUAMELIOContext>
        where TEntityType : ItemInfo

    {
        #region methods
        /// <summary>
        /// Cuenta cuantos items existen de acuerdo al agrupador pasado como parámetro
        /// </summary>
        /// <param name="keySelector">Selector del grupo</param>
        /// <param name="text">Texto para buscar</param>
        /// <param name="filter">Filtro de la grilla</param>
        /// <param name="grouping">Item por el que se está filtrando</param>
        /// <param name="projectIds">ID de los proyectos</param>
        /// <param name="types">Tipos de los items</param>
        /// <param name="customerId">ID del cliente</param>
        /// <param name="companyId">ID de la empresa de los clientes</param>
        /// <param name="ciId">ID de la ci del item</param>
        /// <param name="userId">ID del usuario que tiene acceso al item</param>
        /// <param name="repository">Repositorio en el que se encuentra el item</param>
        /// <param name="modelId">ID del modelo del CMDB</param>
        /// <param name="level">Nivel de acceso </param>
        /// <returns>Lista de las cuentas de los items dependiendo del grupo seleccionado</returns>
        public List<ItemInfo> CountGroupBySpecialist<TSelectorType>(Expression<Func<ItemDWLastInfo, TSelectorType>> keySelector, string text, string filter, GroupingProperty grouping, int[] projectIds = null, RenlazaType[] types = null, int? customerId = null, int? companyId = null, int? ciId = null, int? userId = null, int? modelId = null, AccessLevel? level = AccessLevel.Write, RepositoryType repository = RepositoryType.Assets)
        {
            // The text search, the grid filter and the general access restrictions are all joined
            // with And, so an item must pass all three.
            var lambda = WhereClause(text).And(ParsedClause(filter).And(GeneralClause(projectIds, types, customerId, companyId, ciId, userId, modelId, level, repository))); //Forma la clausula general del metodo

            // The body and parameter built for TEntityType are reused as a lambda over
            // ItemDWLastInfo. Expression.Lambda throws ArgumentException unless an ItemDWLastInfo
            // can be passed as the parameter's type.
            Expression<Func<ItemDWLastInfo, bool>> wheredWlasts = //Se pasa a entidad de tipo dwlast
                Expression.Lambda<Func<ItemDWLastInfo, bool>>(lambda.Body, lambda.Parameters);

            // Stays null if grouping is none of the cases below, so callers get null rather than
            // an empty list.
            List<ItemInfo> result = null;

            //Para cada grupo se crean distintos resultados y filas
            switch (grouping)
            {
                // Items are counted per key in the database, then left-joined to get the name.
                // DefaultIfEmpty keeps keys with no matching user, including a null key. The
                // (int?) casts let those rows come back with a null Id and name instead of
                // failing. For example, 5 items with no customer give one row: CustomerId null,
                // CustomerName null, AddInt1 5.
                case GroupingProperty.Customer: //Agrupa por cliente
                    var query = this.context.ItemDWLasts
                    .Where(wheredWlasts)
                    .GroupBy(x => x.CustomerId)
                    .Select(x => new { x.Key, Count = x.Count() })
                        .GroupJoin(this.context.Users,
                            x => x.Key,
                            y => y.Id,
                            (x, y) => new { x, y = y.DefaultIfEmpty() })
                            .SelectMany(
                                z => z.y
                                    , (z, m) => new ItemInfo
                                    {
                                        CustomerId = (int?)m.Id,
                                        CustomerName = m.Name,
                                        AddInt1 = (int?)z.x.Count
                                    });

                    result = query.ToList();

                    break;

                // Same left-join pattern as Customer, with CompanyId looked up in Companies.
                case GroupingProperty.Company: //Agrupa por empresa
                    var query1 = this.context.ItemDWLasts
                    .Where(wheredWlasts)
                    .GroupBy(x => x.CompanyId)
                    .Select(x => new { x.Key, Count = x.Count() })
                        .GroupJoin(this.context.Companies,
                            x => x.Key,
                            y => y.Id,
                            (x, y) => new { x, y = y.DefaultIfEmpty() })
                            .SelectMany(
                                z => z.y
                                    , (z, m) => new ItemInfo
                                    {
                                        CompanyId = (int?)m.Id,
                                        CompanyName = m.Name,
                                        AddInt1 = (int?)z.x.Count
                                    });

                    result = query1.ToList();

                    break;
                // Same left-join pattern as Customer, with AuthorId looked up in Users.
                case GroupingProperty.Author: //Agrupa por autor
                    var query2 = this.context.ItemDWLasts
                    .Where(wheredWlasts)
                    .GroupBy(x => x.AuthorId)
                    .Select(x => new { x.Key, Count = x.Count() })
                        .GroupJoin(this.context.Users,
                            x => x.Key,
                            y => y.Id,
                            (x, y) => new { x, y = y.DefaultIfEmpty() })
                            .SelectMany(
                                z => z.y
                                    , (z, m) => new ItemInfo
                                    {
                                        AuthorId = (int?)m.Id,
                                        AuthorName = m.Name,
                                        AddInt1 = (int?)z.x.Count
                                    });

                    result = query2.ToList();

                    break;

                // Same left-join pattern as Customer, with ResponsibleId looked up in Users.
                case GroupingProperty.Responsible: //Agrupa por responsable
                    var query3 = this.context.ItemDWLasts
                    .Where(wheredWlasts)
                    .GroupBy(x => x.ResponsibleId)
                    .Select(x => new { x.Key, Count = x.Count() })
                        .GroupJoin(this.context.Users,
                            x => x.Key,
                            y => y.Id,
                            (x, y) => new { x, y = y.DefaultIfEmpty() })
                            .SelectMany(
                                z => z.y
                                    , (z, m) => new ItemInfo
                                    {
                                        ResponsibleId = (int?)m.Id,
                                        ResponsibleName = m.Name,
                                        AddInt1 = (int?)z.x.Count
                                    });

                    result = query3.ToList();

                    break;

                // Same left-join pattern as Customer, with CiId looked up in CIDWLasts.
                case GroupingProperty.Ci: //Agrupa por ci
                    var query4 = this.context.ItemDWLasts
                    .Where(wheredWlasts)
                    .GroupBy(x => x.CiId)
                    .Select(x => new { x.Key, Count = x.Count() })
                        .GroupJoin(this.context.CIDWLasts,
                            x => x.Key,
                            y => y.Id,
                            (x, y) => new { x, y = y.DefaultIfEmpty() })
                            .SelectMany(
                                z => z.y
                                    , (z, m) => new ItemInfo
                                    {
                                        CiId = (int?)m.Id,
                                        CiName = m.Name,
                                        AddInt1 = (int?)z.x.Count
                                    });

                    result = query4.ToList();

                    break;

                // Same left-join pattern as Customer, with StateId looked up in Status.
                case GroupingProperty.state: //Agrupa por estado
                    var query5 = this.context.ItemDWLasts
                    .Where(wheredWlasts)
                    .GroupBy(x => x.StateId)
                    .Select(x => new { x.Key, Count = x.Count() })
                        .GroupJoin(this.context.Status,
                            x => x.Key,
                            y => y.Id,
                            (x, y) => new { x, y = y.DefaultIfEmpty() })
                            .SelectMany(
                                z => z.y
                                    , (z, m) => new ItemInfo
                                    {
                                        StateId = (int?)m.Id,
                                        StateName = m.Name,
                                        AddInt1 = (int?)z.x.Count
                                    });

                    result = query5.ToList();

                    break;
            }

            return result;
        }

        #endregion

    }

}
