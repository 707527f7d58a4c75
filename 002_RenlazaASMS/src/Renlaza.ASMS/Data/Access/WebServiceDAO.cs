using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using System.Linq.Expressions;
using Renlaza.Common.Exceptions;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Manejador de datos para los servicios web a los que tiene acceso la persona
    /// </summary>
    public class WebServiceDAO : BaseDAO<WebServiceInfo, BaseContext>
    { 
        #region Constructor

        /// <summary>
        /// Construye un manejador de datos de servicios web
        /// </summary>
        /// <param name="context">Contexto de datos de ASMS</param>
        public WebServiceDAO(BaseContext context) : base(context)
        {
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Elimina el registro de que la persona puede acceder al servicio web
        /// </summary>
        /// <param name="id">Registro del servicio web a eliminar</param>
        public void Delete(int id)
        {
            // Passes the base Delete a new instance with only Id set. The overload taking an
            // entity is chosen, so this method does not call itself.
            Delete(new WebServiceInfo() { Id = id });
        }

        #endregion
    }
}
