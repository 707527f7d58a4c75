/*
 * Loads one ServiceOpened record by id and flattens it into a ServiceOpenedInfo that also carries
 * display names from related tables. The joins on Status, three Users roles (responsible, author,
 * modifier) and Projects are inner joins, so the record is found only if every one of those
 * references matches. The joins on Reasons, CatalogValues (impact), Groups and three SlaOpeneds
 * lookups (SLA, UC, OLA) are left outer joins built with GroupJoin, DefaultIfEmpty and SelectMany.
 * These let their names come back null when the foreign key has no match. Each join wraps the
 * previous anonymous result in another layer, which is why fields are reached through chains such
 * as n.n.n.se.se. Everything up to ToList runs as one database query, while the mapping into
 * ServiceOpenedInfo and FirstOrDefault run in memory.
 */
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Exceptions;
using System;
using System.Linq;
using System.Linq.Dynamic;
using Renlaza.ASMS.Data.Context;
using System.Linq.Expressions;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Clase de acceso a datos de la tabla de Service escritura del data model. 
    /// </summary>
    public partial class ServiceOpenedDAO : ServiceDAO<ServiceOpenedInfo>
    {
        /// <summary>
        /// Obtiene un objecto completo partiendo del id
        /// </summary>
        /// <param name="id">Identificador unico del objeto</param>
        /// <returns>Objeto Entity completo</returns>
        [ExceptionCallHandler]
        public ServiceOpenedInfo GetCompleteObject(int id)
        {
            //Crea una consulta sobre la tabla service para obtener un objeto completo
            var query = this.context.ServiceOpened.Where(x => x.Id == id)
                                      .Join(context.Status, se => se.StateId, sta => sta.Id, (se, sta) => new
                                          {
                                              se,
                                              StateName = sta.Name,
                                              StringStatusColor = sta.BackgroundColorRgb,
                                              Stage = (ServiceStage?)sta.Behavior,
                                              FinalStatus = sta.Final
                                          })
                                      .Join(context.Users, se => se.se.ResponsibleId, sta => sta.Id, (se, sta) => new
                                            {
                                                se,
                                                ResponsibleName = sta.Name
                                            })
                                      .Join(context.Users, se => se.se.se.AuthorId, y => y.Id, (se, y) => new
                                          {
                                              se,
                                              AuthorName = y.Name
                                          })
                                      .Join(context.Users, se => se.se.se.se.ModifierId, y => y.Id, (se, y) => new
                                          {
                                              se,
                                              ModifierName = y.Name
                                          })
                                      .Join(context.Projects, se => se.se.se.se.se.ProjectId, y => y.Id, (se, y) => new
                                          {
                                              se,
                                              ProjectName = y.Name
                                          })
                                      .GroupJoin(context.Reasons, se => se.se.se.se.se.se.ReasonId, b => b.Id, (se, c) => new
                                          {
                                              se,
                                              c = c.DefaultIfEmpty()
                                          })
                                      .SelectMany(z => z.c.Select(m => new
                                      {
                                          n = z.se,
                                          ReasonName = m.Name
                                      }))
                                      .GroupJoin(context.CatalogValues, se => se.n.se.se.se.se.se.ImpactId, b => b.Id, (a, c) => new
                                      {
                                          a,
                                          c = c.DefaultIfEmpty()
                                      })
                                      .SelectMany(z => z.c.Select(m => new
                                      {
                                          n = z.a,
                                          ImpactName = m.Value
                                      }))
                                      .GroupJoin(context.Groups, se => se.n.n.se.se.se.se.se.GroupId, b => b.Id, (a, c) => new
                                      {
                                          a,
                                          c = c.DefaultIfEmpty()
                                      })
                                      .SelectMany(z => z.c.Select(m => new
                                      {
                                          n = z.a,
                                          GroupName = m.Name
                                      }))
                                      .GroupJoin(context.SlaOpeneds, se => se.n.n.n.se.se.se.se.se.SlaId, b => b.Id, (a, c) => new
                                      {
                                          a,
                                          c = c.DefaultIfEmpty()
                                      })
                                      .SelectMany(z => z.c.Select(m => new
                                      {
                                          n = z.a,
                                          SlaName = m.Name
                                      }))
                                      .GroupJoin(context.SlaOpeneds, se => se.n.n.n.n.se.se.se.se.se.UcId, b => b.Id, (a, c) => new
                                      {
                                          a,
                                          c = c.DefaultIfEmpty()
                                      })
                                      .SelectMany(z => z.c.Select(m => new
                                      {
                                          n = z.a,
                                          UcName = m.Name
                                      }))
                                      .GroupJoin(context.SlaOpeneds, se => se.n.n.n.n.n.se.se.se.se.se.OlaId, b => b.Id, (a, c) => new
                                      {
                                          a,
                                          c = c.DefaultIfEmpty()
                                      })
                                      .SelectMany(z => z.c.Select(m => new
                                      {
                                          n = z.a,
                                          OlaName = m.Name
                                      }))
                                      .ToList()                                          
                                      .Select(y => new ServiceOpenedInfo()
                                          {
                                              Id = y.n.n.n.n.n.n.se.se.se.se.se.Id,
                                              Name = y.n.n.n.n.n.n.se.se.se.se.se.Name,
                                              Description = y.n.n.n.n.n.n.se.se.se.se.se.Description,
                                              AuthorId = y.n.n.n.n.n.n.se.se.se.se.se.AuthorId,
                                              ModifierId = y.n.n.n.n.n.n.se.se.se.se.se.ModifierId,
                                              OpenedDate = y.n.n.n.n.n.n.se.se.se.se.se.OpenedDate,
                                              ModifiedDate = y.n.n.n.n.n.n.se.se.se.se.se.ModifiedDate,
                                              ClosedDate = y.n.n.n.n.n.n.se.se.se.se.se.ClosedDate,
                                              GroupId = y.n.n.n.n.n.n.se.se.se.se.se.GroupId,
                                              GroupName = y.n.n.n.GroupName,
                                              ImpactId = y.n.n.n.n.n.n.se.se.se.se.se.ImpactId,
                                              ImpactName = y.n.n.n.n.ImpactName,
                                              CostCenterId = y.n.n.n.n.n.n.se.se.se.se.se.CostCenterId,
                                              IncomeCenterId = y.n.n.n.n.n.n.se.se.se.se.se.IncomeCenterId,
                                              ProjectId = y.n.n.n.n.n.n.se.se.se.se.se.ProjectId,
                                              ReasonId = y.n.n.n.n.n.n.se.se.se.se.se.ReasonId,
                                              ResponsibleId = y.n.n.n.n.n.n.se.se.se.se.se.ResponsibleId,
                                              Stage = y.n.n.n.n.n.n.se.se.se.se.Stage,
                                              Type = y.n.n.n.n.n.n.se.se.se.se.se.Type,
                                              ResponsibleName = y.n.n.n.n.n.n.se.se.se.ResponsibleName,
                                              AuthorName = y.n.n.n.n.n.n.se.se.AuthorName,
                                              ModifierName = y.n.n.n.n.n.n.se.ModifierName,
                                              ProjectName = y.n.n.n.n.n.n.ProjectName,
                                              ReasonName = y.n.n.n.n.n.ReasonName,
                                              StateId = y.n.n.n.n.n.n.se.se.se.se.se.StateId,
                                              PreviousStateId = y.n.n.n.n.n.n.se.se.se.se.se.PreviousStateId,
                                              StateName = y.n.n.n.n.n.n.se.se.se.se.StateName,
                                              StringStatusColor = y.n.n.n.n.n.n.se.se.se.se.StringStatusColor,
                                              FinalStatus = y.n.n.n.n.n.n.se.se.se.se.FinalStatus,
                                              SlaId = y.n.n.n.n.n.n.se.se.se.se.se.SlaId,
                                              SlaName = y.n.n.SlaName,
                                              UcId = y.n.n.n.n.n.n.se.se.se.se.se.UcId,
                                              UcName = y.n.UcName,
                                              OlaId = y.n.n.n.n.n.n.se.se.se.se.se.OlaId,
                                              OlaName = y.OlaName
                                          }).FirstOrDefault();

            // The result is null when no ServiceOpened row has this id, or when the status,
            // responsible, author, modifier or project reference finds no match, so callers must
            // handle null. For example, a service whose ReasonId has no Reason still returns, with
            // ReasonName left null. If a join matches several rows, ToList loads all combinations
            // and only the first one is kept. Adding another join adds one more wrapping layer, so
            // every access path in the final mapping would need an extra n segment.
            return query;

        }

    }
}
