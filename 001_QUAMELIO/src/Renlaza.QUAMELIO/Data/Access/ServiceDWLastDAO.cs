using System;
using System.Collections.Generic;
using System.Linq;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Exceptions;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Clase para acceso a datos de ServiceDWLastDAO
    /// </summary>
    public class ServiceDWLastDAO : ServiceDAO<ServiceDWLastInfo>
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context">Contexto de base de datos</param>
        public ServiceDWLastDAO(QUAMELIOContext context) : base(context)
        {

        }

        #endregion

        #region Métodos

        /// <summary>
        /// Sobreescritura del método para solo obtener la cantidad mínima de campos del servicio
        /// </summary>
        /// <param name="query">Query con filtro y orden ya cargados</param>
        /// <returns>Colección de servicios</returns>
        public override List<ServiceDWLastInfo> List(IQueryable<ServiceDWLastInfo> query)
        {
            // Entity Framework cannot build entity types inside a LINQ to Entities query. So the
            // six columns go to an anonymous type, ToList runs the query, and the entities are
            // built in memory. A new field must be added to both projections, or it stays at its
            // default.
            return query.Select(y => new
            {
                y.Id,
                y.Name,
                y.Description,
                y.StateId,
                y.StateName,
                y.StringStatusColor
            })
            .ToList()
            .Select(z => new ServiceDWLastInfo()
            {
                Id = z.Id,
                Name = z.Name,
                Description = z.Description,
                StateId = z.StateId,
                StateName = z.StateName,
                StringStatusColor = z.StringStatusColor
            }
            ).ToList();
        }

        /// <summary>
        /// Lista de servicios
        /// </summary>
        /// <param name="filter"></param>
        /// <returns>Lista de servicios</returns>
        [ExceptionCallHandler]
        public override List<ServiceDWLastInfo> List(System.Linq.Expressions.Expression<Func<ServiceDWLastInfo, bool>> filter = null)
        {
            if (filter == null)
            {
                // Replaced with an always-true predicate so Where always receives a filter. A null
                // filter therefore lists every row.
                filter = x => true;
            }
            // The sort by Name runs in memory after the rows are loaded. It replaces any order the
            // rows came back in.
            return List(context.ServiceDWLasts.Where(filter)).OrderBy(x => x.Name).ToList();
        }

        #endregion
    }
}
