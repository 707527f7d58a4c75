using System.Collections.Generic;
using System.Linq;

using Renlaza.ASMS;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Exceptions;

using Renlaza.ASS.Data.Context;
using Renlaza.ASS.Entities;

namespace Renlaza.ASS.Data.Access
{
    /// <summary>
    /// Implementa el acceso a los datos de los resultados
    /// </summary>
    public class ResultsDAO : BaseDAO<ResultsInfo, ASSContext>
    {

        /// <summary>
        /// Inicia una nueva instancia de la clase 'ResultsDAO'
        /// </summary>
        /// <param name="context">Fachada de acceso a la BD</param>
        public ResultsDAO(ASSContext context) : base(context) { }


        /// <summary>
        /// Obtiene un resultado
        /// </summary>
        /// <param name="userId">Identificador del usuario</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="folderId">Identificador de la carpeta</param>
        /// <param name="typeId">Identificador del tipo</param>
        /// <param name="keyword">Palabra clave asociada al resultado</param>
        /// <returns>Resultado encontrado</returns>
        [ExceptionCallHandler]
        public ResultsInfo GetObject(int userId, int projectId, int? folderId, int? typeId, string keyword)
        {
            // No ordering is applied, so if several rows match, the row returned is not defined.
            // Null is returned when nothing matches.
            return context.Results.Where(x => x.UserId == userId && x.ProjectId == projectId && x.FolderId == folderId && x.TypeId == typeId && x.Word == keyword).FirstOrDefault();
        }

        /// <summary>
        /// Lista los resultado de acuerdo a un filtro
        /// </summary>
        /// <param name="filter">Filtro</param>
        /// <returns>Resultados listados</returns>
        [ExceptionCallHandler]
        public override List<ResultsInfo> List(System.Linq.Expressions.Expression<System.Func<ResultsInfo, bool>> filter = null)
        {
            // A missing filter becomes an always-true predicate, so every row is grouped.
            if (filter == null)
            {
                filter = _ => true;
            }

            // Grouping and counting run in the database. The first ToList materializes an
            // anonymous type because Entity Framework cannot construct the mapped ResultsInfo
            // inside a LINQ to Entities query. Each item holds only Word, Count and Last, and is
            // not tracked. For example, three rows with the same word become one item with Count 3
            // and the latest Last of the three.
            return context.Results.Where(filter).GroupBy(x => x.Word).Select(y => new
            {
                Key = y.Key,
                Count = y.Count(),
                Last = y.Max(a => a.Last)
            }).ToList().Select(z => new ResultsInfo
            {
                Word = z.Key,
                Last = z.Last,
                Count = z.Count
            }).ToList();
        }

        /// <summary>
        /// Lista los resultado de acuerdo a un proyecto
        /// </summary>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <returns>Resultados listados</returns>
        public List<ResultsInfo> Listbyproject(int projectId)
        {
            // This returns one aggregated item per word within the project, not the individual
            // result rows.
            return List(x => x.ProjectId == projectId);
        }

        /// <summary>
        /// Lista los resultado de acuerdo a una carpeta
        /// </summary>
        /// <param name="folderId">Identificador de la carpeta</param>
        /// <returns>Resultados listados</returns>
        public List<ResultsInfo> ListbyFolder(int folderId)
        {
            // Because folderId is a non-nullable int, rows whose FolderId is null are never
            // included.
            return List(x => x.FolderId == folderId);
        }

        /// <summary>
        /// Lista los resultado de acuerdo a una carpeta y tipo
        /// </summary>
        /// <param name="folderId">Identificador de la carpeta</param>
        /// <param name="typeId">Identificador del tipo</param>
        /// <returns>Resultados listados</returns>
        public List<ResultsInfo> ListbyFolderType(int folderId, int typeId)
        {
            // Both conditions must hold, so rows with a null FolderId or TypeId are excluded.
            return List(x => x.FolderId == folderId && x.TypeId == typeId);
        }


        /// <summary>
        /// Lista los resultado de acuerdo a un usuario
        /// </summary>
        /// <param name="userId">Identificador del usuario</param>
        /// <returns>Resultados listados</returns>
        public List<ResultsInfo> ListbyUser(int userId)
        {
            return List(x => x.UserId == userId);
        }
    }
}
