using Renlaza.ASS.Entities;
using System;
using System.ServiceModel;

namespace Renlaza.ASS.Web
{
    /// <summary>
    /// WCF dispatches operations by their explicit Action URI, so renaming methods keeps the wire
    /// contract.
    /// </summary>
    [ServiceContract]
    public interface IArticleService
    {
        /// <summary>
        /// Permite actualizar un artículo
        /// </summary>
        /// <param name="item">Datos del artículo</param>
        /// <returns></returns>
        [OperationContract(Action = "http://tempuri.org/Update")]
        bool Update(ArticleInfo item);
    }
}
