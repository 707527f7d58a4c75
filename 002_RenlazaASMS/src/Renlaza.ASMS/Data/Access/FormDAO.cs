using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Acceso a datos de los formularios.
    /// </summary>
    public class FormDAO : BaseDAO<FormInfo, BaseContext>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="FormDAO"/>.
        /// </summary>
        /// <param name="context">Contexto de datos</param>
        public FormDAO(BaseContext context) : base(context)
        {
        }

        /// <summary>
        /// Elimina un formulario.
        /// </summary>
        /// <param name="id">Identificador del formulario</param>
        public void Delete(int id)
        {
            Delete(new FormInfo { Id = id });
        }

        /// <summary>
        /// Lista los formularios de un tipo de registro, por proyecto y/o modelo.
        /// </summary>
        /// <param name="type">Tipo de registro</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="modelId">Identificador del modelo</param>
        /// <returns>Lista de formularios</returns>
        public List<FormInfo> List(RenlazaType type, int? projectId, int? modelId)
        {
            return List(GeneralClause(type, projectId, modelId));
        }

        /// <summary>
        /// Busca los formularios cuyo nombre o descripción contiene el texto.
        /// </summary>
        /// <param name="text">Texto a buscar</param>
        /// <param name="type">Tipo de registro</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="modelId">Identificador del modelo</param>
        /// <returns>Lista de formularios</returns>
        public List<FormInfo> Search(string text, RenlazaType? type, int? projectId, int? modelId)
        {
            text = (text ?? string.Empty).Trim().ToUpper();
            Expression<Func<FormInfo, bool>> where = x => x.Name.ToUpper().Contains(text) || x.Description.ToUpper().Contains(text);
            return List(where.And(GeneralClause(type, projectId, modelId)));
        }

        /// <summary>
        /// Listar objetos ordenados por nombre.
        /// </summary>
        /// <param name="filter">Filtro</param>
        /// <returns>Lista de formularios</returns>
        public override List<FormInfo> List(Expression<Func<FormInfo, bool>> filter = null)
        {
            return base.List(filter).OrderBy(x => x.Name).ToList();
        }

        /// <summary>
        /// Filtro por tipo, proyecto y modelo (los que llegan con valor).
        /// </summary>
        private static Expression<Func<FormInfo, bool>> GeneralClause(RenlazaType? type, int? projectId, int? modelId)
        {
            return x => (type == null || x.Type == type)
                && (projectId == null || x.ProjectId == projectId)
                && (modelId == null || x.ModelId == modelId);
        }
    }
}
