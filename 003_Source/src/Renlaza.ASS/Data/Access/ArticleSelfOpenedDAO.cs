using System.Data.Entity;

using Renlaza.ASMS;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASS.Data.Context;
using Renlaza.ASS.Entities;

namespace Renlaza.ASS.Data.Access
{
    /// <summary>
    /// Implementa el acceso a los datos de una relación entre artículo y sesión abierta pendiente de leer.
    /// </summary>
    public class ArticleSelfOpenedDAO : RelationDAO<ArticleSelfOpenedInfo, ASSContext>
    {
        /// <summary>
        /// Inicia una nueva instancia de la clase 'ArticleSelfOpenedDAO'.
        /// </summary>
        /// <param name="context">Fachada de acceso a la BD.</param>
        public ArticleSelfOpenedDAO(ASSContext context)
            : base(context)
        {
        }
    }
}
