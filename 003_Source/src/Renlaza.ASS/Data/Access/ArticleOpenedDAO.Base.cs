using Renlaza.ASS.Entities;

namespace Renlaza.ASS.Data.Access
{
    /// <summary>
    /// Clase que administra las consultas, para los artículos abiertos por el usuario
    /// </summary>
    public partial class ArticleOpenedDAO : ArticleDAO<ArticleOpenedInfo>
    {
    }
}
