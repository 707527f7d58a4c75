using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{

    /// <summary>
    /// Base de datos de plantillas
    /// </summary>
    public class TemplateDAO : BaseDAO<TemplateInfo, BaseContext>
    {
        /// <summary>
        /// Constructor de clase 
        /// </summary>
        /// <param name="context">Contexto base de datos</param>
        public TemplateDAO(BaseContext context) : base(context) { }

        /// <summary>
        /// Listar entidades de acuerdo al filtro
        /// </summary>
        /// <param name="filter">Filtro de la consulta</param>
        /// <returns>Lista de <see cref="TemplateInfo"/></returns>
        public override List<TemplateInfo> List(System.Linq.Expressions.Expression<System.Func<TemplateInfo, bool>> filter = null)
        {
            // Sorting by Name happens in memory on the list the base returns, so any filter is
            // applied before ordering.
            return base.List(filter).OrderBy(x => x.Name).ToList();
        }

        /// <summary>
        /// Where clause
        /// </summary>
        /// <param name="text">Filtro</param>
        /// <returns>Clausula Where</returns>
        private System.Linq.Expressions.Expression<System.Func<TemplateInfo, bool>> WhereClause(string text)
        {
            // A null text throws here. Upper-casing both the search text and the fields makes the
            // match case-insensitive. A blank text trims to empty, so it lists all templates.
            text = text.Trim().ToUpper();

            System.Linq.Expressions.Expression<System.Func<TemplateInfo, bool>> expr =
                (x) => x.Name.ToUpper().Contains(text) ||
                       x.Text.ToUpper().Contains(text);

            return expr;
        }

        /// <summary>
        /// Buscar entidades de acuerdo al filtro
        /// </summary>
        /// <param name="filter">Filtro de la consulta</param>
        /// <returns>Lista de <see cref="TemplateInfo"/></returns>
        public List<TemplateInfo> Search(string filter)
        {
            return List(WhereClause(filter));
        }

        /// <summary>
        /// Eliminar entidad por identificador 
        /// </summary>
        /// <param name="id">Identificador de entidad</param>
        public void Delete(int id)
        {
            // Only Id is set on this instance, and it serves just to identify the row to delete.
            Delete(new TemplateInfo { Id = id });
        }
    }
}
