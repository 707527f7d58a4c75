namespace Renlaza.ASS.Web
{
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.ServiceModel;
    using Renlaza.ASS.Entities;

    /// <summary>
    /// Client Of WCF Article Service
    /// </summary>
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    public class ArticleClient : ClientBase<IArticleService>, IArticleService
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="remoteAddress">Dirección del EndPoint</param>
        public ArticleClient(string remoteAddress)
            : base(new BasicHttpBinding(), new EndpointAddress(remoteAddress))
        {
        }
        #endregion
        public bool Update(ArticleInfo item)
        {
            return base.Channel.Update(item);
        }
    }
}
