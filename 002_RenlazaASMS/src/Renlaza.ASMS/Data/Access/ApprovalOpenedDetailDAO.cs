using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.ASMS.Entities;
using Renlaza.Common;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using System.Data.SqlClient;
using System.Data;
using System.Data.Entity;
using System.Data.Common;
using Renlaza.ASMS.Data.Context;

namespace Renlaza.ASMS.Data.Access
{
	/// <summary>
	/// Oapproval DAO
	/// </summary>
	public class ApprovalOpenedDetailDAO : BaseDAO<ApprovalOpenedDetailInfo, BaseContext>
	{
		/// <summary>
		/// Inicializa una nueva instancia de la clase <see cref="ApprovalOpenedDetailDAO"/>.
		/// </summary>
		/// <param name="context">Contexto de entidades.</param>
		public ApprovalOpenedDetailDAO(BaseContext context) : base(context)
		{
		}

		/// <summary>
		/// Borrado de detalles de aprobacion ABIERTAS
		/// </summary>
		/// <param name="item">detalle de aprobacion</param>
		[ExceptionCallHandler(PolicyType.DataAccess)]
		public override void Delete(ApprovalOpenedDetailInfo item)
		{
			// Looks only at instances already tracked by this context (Local runs no query),
			// matched on ResultId, GroupId and UserId. The tracked instance has to be reused
			// because EF throws when a second instance with the same key is marked Deleted. When
			// none is tracked, the given item is attached and deleted.
			var attached = context.ApprovalOpenedDetails.Local.FirstOrDefault(x => x.ResultId == item.ResultId && x.GroupId == item.GroupId && x.UserId == item.UserId) ?? item;
			context.Entry(attached).State = EntityState.Deleted;
			context.SaveChanges();
		}

		/// <summary>
		/// Borra los detalles de aprobacion ABIERTAS relacionadas con un resultado
		/// </summary>
		/// <param name="resultId">Id de resultado de aprobacion</param>
		[ExceptionCallHandler(PolicyType.DataAccess)]
		public virtual void DeletebyResult(int resultId)
		{
			// The Where runs as a query that loads every matching detail into the context, and
			// RemoveRange then marks them all Deleted. With no matches nothing is removed, but
			// SaveChanges still commits any other pending changes in the shared context.
			context.ApprovalOpenedDetails.RemoveRange(context.ApprovalOpenedDetails.Where(x => x.ResultId == resultId));
			context.SaveChanges();
		}

        /// <summary>
        /// Devuelve el numero de usuarios que han realizado voto segun el estado del detalle de aprobación
        /// </summary>
        /// <param name="resultId">Id del resultado</param>
        /// <param name="result">Elemento de "DetailApprovalStates"</param>
        /// <returns>int con la cantidad de usuarios</returns>
        [ExceptionCallHandler(PolicyType.DataAccess)]
        public virtual int GetVotesbyResult(int resultId, int result)
        {
            // Counts the detail rows of the result whose Result equals the given value. A result
            // with no details gives 0.
            return context.ApprovalOpenedDetails.Where(x => x.ResultId == resultId && x.Result == result).Count();
        }

        /// <summary>
        /// Devuelve el numero de votantes posibles de un resultado de aprobacion
        /// </summary>
        /// <param name="resultId">int : id de resultado de aprobacion</param>
        /// <returns>Cantidad de usuarios del instace, formulario o cambio que puede realizar votos</returns>
        [ExceptionCallHandler(PolicyType.DataAccess)]
        public virtual int GetTotalVoters(int resultId)
        {
            // Every detail row of the result counts as a possible voter, whether it has voted or
            // not.
            return context.ApprovalOpenedDetails.Where(x => x.ResultId == resultId).Count();
        }

        /// <summary>
        /// Obtiene el detalle de la aprobacion segun el estado en el que se encuentra un usuario
        /// </summary>
        /// <param name="stateId">int :id del estado al que se le saca el detalle</param>
        /// <param name="itemId">int :id del item (instancia o cambio)</param>
        /// <param name="userId">int :id del usuario al que se le saca el detalle de aprobacion</param>
        /// <returns>ApprovalOpenedDetailInfo con la informacion del detalle de aprobacion del estado</returns>
        [ExceptionCallHandler(PolicyType.DataAccess)]
        public virtual ApprovalOpenedDetailInfo GetObjectbyState(int stateId, int itemId, int userId)
        {
            // Searches only open results (Result without a value) for the given state and item.
            // The subquery is translated into the same SQL statement. Rows with a null ResultId
            // never match. FirstOrDefault has no ordering, so it returns any one match, or null if
            // there is none.
            return context.ApprovalOpenedDetails.Where(x => x.UserId == userId &&
                                               context.ApprovalOpenedDatas.Where(y => y.StatusId == stateId && y.ItemId == itemId && !y.Result.HasValue).Select(y => y.Id).Contains(x.ResultId.Value))
                                               .FirstOrDefault();
        }

        /// <summary>
        /// Listar detalles de aprobacion por item (cambio, formulario o instancia)
        /// </summary>
        /// <param name="itemId">Item para filtrar</param>
        /// <param name="type">Tipo de aprobacion (Tipo de Item)</param>
        /// <param name="done">ApprovalDone filtro</param>
        /// <returns>Lista de detalles de aprobacion abiertos</returns>
        [ExceptionCallHandler(PolicyType.DataAccess)]
        public virtual List<ApprovalOpenedDetailInfo> ListbyItem(RenlazaType type, int itemId, bool? done = null)
        {
            // When done is null, both open and closed results are kept. True keeps only decided
            // results (Result has a value), and false keeps only open ones.
            Expression<Func<ApprovalOpenedDataInfo, bool>> predicate = y => y.ItemId.Value == itemId && y.ItemType == type;

            if (done.HasValue && done.Value)
            {
                predicate = predicate.And(y => y.Result.HasValue);
            }
            else if (done.HasValue)
            {
                predicate = predicate.And(y => !y.Result.HasValue);
            }

            var Open = from x in context.ApprovalOpenedDetails
                       join y in context.ApprovalOpenedDatas.Where(predicate) on x.ResultId equals y.Id
                       select
                           new
                           {
                               x,
                               y.StatusId,
                               ApprovalResult = y.Result,
                               ApprovalDate = y.ApprovalDate
                       };

            // Status and user are inner joins, so a detail whose status or user row is missing is
            // left out.
            var Status = from x in Open
                         join y in context.Status on x.StatusId equals y.Id
                         select new
                         {
                             x.x,
                             x.StatusId,
                             x.ApprovalResult,
                             x.ApprovalDate,
                             y.Name,
                             y.BackgroundColorRgb
                         };

            var Users = from x in Status
                        join y in context.Users on x.x.UserId equals y.Id
                        select new
                        {
                            x.x,
                            x.StatusId,
                            x.ApprovalResult,
                            x.ApprovalDate,
                            x.Name,
                            x.BackgroundColorRgb,
                            UserName = y.Name
                        };

            // Group is a left join, so details without a matching group still appear with a null
            // GroupName.
            var result = from x in Users
                         join y in context.Groups on x.x.GroupId equals y.Id into temp
                         from m in temp.DefaultIfEmpty()
                         select new
                         {
                             x,
                             x.StatusId,
                             x.ApprovalDate,
                             x.Name,
                             x.BackgroundColorRgb,
                             x.UserName,
                             GroupName = m.Name
                         };
            // Rows are loaded first and projected in memory because LINQ to Entities cannot
            // construct a mapped entity type inside a query. The returned objects are new and the
            // context does not track them.
            return result.ToList().Select(z => new ApprovalOpenedDetailInfo()
            {
                ResultId = z.x.x.ResultId,
                GroupId = z.x.x.GroupId,
                UserId = z.x.x.UserId,
                ApprovalDate = z.ApprovalDate,
                VotedDate = z.x.x.VotedDate,
                Result = z.x.x.Result,
                ApprovalResult = z.x.ApprovalResult,
                Description = z.x.x.Description,
                StatusId = z.StatusId,
                StatusName = z.Name,
                StringStatusColor = z.BackgroundColorRgb,
                UserName = z.UserName,
                GroupName = z.GroupName
            }).ToList();
        }

        /// <summary>
		/// Listar votaciones por resultado de aprobación
		/// </summary>
		/// <param name="resultId">Id del resultado de aprobación</param>
		/// <returns>Lista con detalles de aprobacion</returns>
		[ExceptionCallHandler(PolicyType.DataAccess)]
        public virtual List<ApprovalOpenedDetailInfo> ListbyResult(int resultId)
        {
            var Open = from x in context.ApprovalOpenedDetails.Where(x => x.ResultId == resultId)
                       join y in context.ApprovalOpenedDatas on x.ResultId equals y.Id
                       select
                           new
                           {
                               x,
                               y.StatusId,
                               y.ApprovalDate,
                           };


            var Status = from x in Open
                         join y in context.Status on x.StatusId equals y.Id
                         select new
                         {
                             x.x,
                             x.StatusId,
                             x.ApprovalDate,
                             y.Name,
                             y.BackgroundColorRgb
                         };

            var Users = from x in Status
                        join y in context.Users on x.x.UserId equals y.Id
                        select new
                        {
                            x.x,
                            x.StatusId,
                            x.ApprovalDate,
                            x.Name,
                            x.BackgroundColorRgb,
                            UserName = y.Name
                        };

            var result = from x in Users
                         join y in context.Groups on x.x.GroupId equals y.Id into temp
                         from m in temp.DefaultIfEmpty()
                         select new
                         {
                             x,
                             x.StatusId,
                             x.ApprovalDate,
                             x.Name,
                             x.BackgroundColorRgb,
                             x.UserName,
                             GroupName = m.Name
                         };
            // Same projection as ListbyItem, except that ApprovalResult is not filled.
            return result.ToList().Select(z => new ApprovalOpenedDetailInfo()
            {
                ResultId = z.x.x.ResultId,
                GroupId = z.x.x.GroupId,
                UserId = z.x.x.UserId,
                ApprovalDate = z.ApprovalDate,
                VotedDate = z.x.x.VotedDate,
                Result = z.x.x.Result,
                Description = z.x.x.Description,
                StatusId = z.StatusId,
                StatusName = z.Name,
                StringStatusColor = z.BackgroundColorRgb,
                UserName = z.UserName,
                GroupName = z.GroupName
            }).ToList();
        }
    }
}
