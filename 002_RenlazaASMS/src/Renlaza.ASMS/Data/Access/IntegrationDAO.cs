/*
 * Reads, lists and searches integrations from context.Integrations. GetObject returns one
 * integration with its user and responsible names, found by joining Users twice. ListbyType,
 * Search and SearchbyType build filter expressions and pass them to the List override. That
 * override runs the filter in the database, copies a reduced set of fields and sorts by Name, so
 * all of these callers get that reduced shape.
 */
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using Renlaza.Common.Exceptions;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Clase para la administración en el acceso a datos de las integraciones.
    /// </summary>
    public class IntegrationDAO : BaseDAO<IntegrationInfo, BaseContext>
    {
        /// <summary>
        /// <para>Constructor por defecto.</para>
        /// </summary>
        /// <param name="context">Contexto para el acceso a los datos.</param>
        public IntegrationDAO(BaseContext context)
            : base(context) { }

        /// <summary>
        /// Obtiene una integración por medio del Id.
        /// </summary>
        /// <param name="id">Id de la integración.</param>
        /// <returns>Objeto integración.</returns>
        [ExceptionCallHandler()]
        public virtual IntegrationInfo GetObject(int id)
        {
            // The first join on UserId adds UserName, and the second on ResponsibleId adds
            // ResponsibleName. Both are inner joins, so an integration with no matching user for
            // either id gives no row, and the method returns null. ToList runs the query before
            // the IntegrationInfo objects are built in memory. Type is not copied, so it keeps its
            // default value.
            return (from pr in  context.Integrations.Where(pr => pr.Id == id)
                                join usr in context.Users on pr.UserId equals usr.Id
                                select new {pr, UserName = usr.Name}
                                ).Join(context.Users,
                                        pr => pr.pr.ResponsibleId,
                                        usr => usr.Id,
                                        (pr, usr) => new { pr.pr, pr.UserName, ResponsibleName = usr.Name }).ToList().Select(y => new IntegrationInfo 
                                        { 
                                            Id=y.pr.Id,
                                            Name=y.pr.Name,
                                            IsActive = y.pr.IsActive,
                                            Description = y.pr.Description,
                                            UserId = y.pr.UserId,
                                            UIUrl = y.pr.UIUrl,
                                            UIUser = y.pr.UIUser,
                                            UIPassword = y.pr.UIPassword,
                                            WebServiceUrl = y.pr.WebServiceUrl,
                                            WebServiceUser = y.pr.WebServiceUser,
                                            WebServicePassword = y.pr.WebServicePassword,
                                            ProjectId = y.pr.ProjectId,
                                            ResponsibleId = y.pr.ResponsibleId,
                                            UserName=y.UserName,
                                            ResponsibleName=y.ResponsibleName
                                        }).FirstOrDefault();
        }

        [ExceptionCallHandler()]
        public virtual IntegrationInfo GetbyUser(int userId, RenlazaType type)
        {
            // Returns the entity as loaded, without the user joins that GetObject does. If several
            // integrations match, no ordering decides which one comes back.
            return context.Integrations.Where(x => x.UserId == userId && x.Type == type).FirstOrDefault();
        }

        public void Delete(int id)
        {
            // Builds an IntegrationInfo that holds only the Id and passes it to the inherited
            // Delete(IntegrationInfo).
            Delete(new IntegrationInfo { Id = id });
        }

        /// <summary>
        /// Lista de integraciones con un filtro específico
        /// </summary>
        /// <returns>Lista de integraciones</returns>
        public override List<IntegrationInfo> List(System.Linq.Expressions.Expression<System.Func<IntegrationInfo, bool>> filter = null)
        {
            // A null filter becomes an always-true predicate, so every integration is listed.
            filter = filter ?? (x => true);

            // The filter runs in the database, and the projection runs after ToList. Only Id,
            // Name, IsActive, Description and UserId are copied; URLs, credentials, Type,
            // ProjectId and ResponsibleId keep their defaults. The rows are then sorted by Name in
            // memory.
            return context.Integrations.Where(filter).ToList().Select(y => new IntegrationInfo()
            {
                Id = y.Id,
                Name = y.Name,
                IsActive = y.IsActive,
                Description = y.Description,
                UserId = y.UserId
            }).OrderBy(x => x.Name).ToList();
        }


        /// <summary>
        /// Lista de integraciones con un tipo específico
        /// </summary>
        /// <param name="type">Tipo de integración</param>
        /// <returns>Lista de integraciones</returns>
        public List<IntegrationInfo> ListbyType(RenlazaType type)
        {
            // Goes through the List override, so results carry only the reduced fields.
            return List(x => x.Type == type);
        }

        #region Search
        System.Linq.Expressions.Expression<System.Func<IntegrationInfo, bool>> WhereClause(string text)
        {
            // Trim is called on text directly, so a null text throws before any query runs. The
            // value is trimmed and upper-cased once, outside the expression; for example, "  vpn "
            // becomes "VPN".
            text = text.Trim().ToUpper();
            // Both sides are upper-cased, so the match ignores case: "VPN" matches a Name of
            // "Corporate Vpn" or a Description containing "vpn".
            return
                x => x.Name.ToUpper().Contains(text) ||
                     x.Description.ToUpper().Contains(text);
        }

        public List<IntegrationInfo> Search(string text,
            System.Linq.Expressions.Expression<System.Func<IntegrationInfo, bool>> filter = null)
        {

            // With no extra filter, only the text clause is used. Otherwise the text clause is
            // joined with the filter through And, and both paths end in List.
            if (filter == null)
                return List(WhereClause(text));
            else
                return List(WhereClause(text).And(filter));
        }

        public List<IntegrationInfo> SearchbyType(string text, RenlazaType type)
        {
            // Passes a type filter to Search. For example, text "mail" with a given type returns
            // integrations of that type whose Name or Description contains "MAIL".
            return Search(text, x => x.Type == type);
        }
        #endregion
    }
}
