using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Clase la cual permite realizar las operaciónes basicas en la base de datos.
    /// </summary>  
    public class ViewDAO : BaseDAO<ViewInfo, QUAMELIOContext>
    {
        /// <summary>
        /// Contructor de clases
        /// </summary>
        /// <param name="context">Objeto que retorna el contexto de datos.</param>
        public ViewDAO(QUAMELIOContext context)
            :
            base(context)
        {
        }

        /// <summary>
        /// Actualiza una vista en la base de datos
        /// </summary>
        /// <param name="item">View information</param>
        [ExceptionCallHandlerAttribute]
        public virtual void UpdateView(ViewInfo item)
        {
            // Setting the whole entry to Modified attaches the item if needed and flags every
            // property, so the update writes all columns except those excluded below.
            this.context.Entry(item).State = System.Data.Entity.EntityState.Modified;
            // These exclusions must come after the state change, because setting Modified flags
            // every property again. SelectClause and WhereClause then keep their stored values
            // whatever the item carries.
            this.context.Entry(item).Property(x => x.SelectClause).IsModified = false;
            this.context.Entry(item).Property(x => x.WhereClause).IsModified = false;
            this.context.SaveChanges();
        }

        /// <summary>
        /// Obtiene una lista de vistas por proyecto 
        /// </summary>
        /// <param name="projectId">Id del proyecto</param>
        /// <returns>Listado de vistas por proyecto</returns>
        public List<ViewInfo> ListbyProject(int projectId)
        {
            return List(x => x.ProjectId == projectId);            
        }

        /// <summary>
        /// Obtiene una lista de vistas por proyecto y según el tipo
        /// </summary>
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="type">Tipo de la vista</param>
        /// <param name = "userId"> Id del usuario logeado</param>
        /// <returns>Listado de vistas por proyecto</returns>
        public List<ViewInfo> ListbyProject(int projectId, RenlazaType type, int? userId = null)
        {
            // Built-in views match for any project, but they must still have the requested type.
            Expression<Func<ViewInfo, bool>> predicate = x => x.Type == type && (x.ProjectId == projectId || x.IsBuiltin);

            // With no user, there is no group filter and every matching view is returned.
            if (userId != null)
            {
                // The condition passed to And holds only for views linked in GroupViews to a group
                // the user belongs to. This applies to built-in views too.
                predicate = predicate.And(x =>
                    context.GroupViews
                    .Where(s => context.UserGroups.Where(y => y.UserId == userId)
                        .Select(y => y.GroupId).Contains(s.GroupId))
                    .Select(s => s.ViewId)
                    .Contains(x.Id));
            }

            return List(predicate);
        }

        /// <summary>
        /// Obtiene una lista de vistas por model 
        /// </summary>
        /// <param name="modelId">Id del modelo</param>
        /// <returns>Listado de vistas por modelo</returns>
        public List<ViewInfo> ListbyModel(int modelId)
        {
            return List(x => x.ModelId == modelId);
        }

        /// <summary>
        /// Obtiene una lista de vistas por model 
        /// </summary>
        /// <param name="modelId">Id del modelo</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <returns>Listado de vistas por modelo</returns>
        public List<ViewInfo> ListbyModel(int modelId, int projectId)
        {
            return List(x => x.ModelId == modelId && x.ProjectId == projectId);
        }
    }
}
