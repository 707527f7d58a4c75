using System;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASS.Entities
{
    /// <summary>
    /// Entidad que representa el historico de los articulos respondidos
    /// </summary>
    [Serializable]
    public class ArticleSelfDWInfo : RelationInfo
    {        
        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public ArticleSelfDWInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArticleSelfDWInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ArticleSelfDWInfo(RelationInfo item)
        {
            // No omit list is passed, as in the other history entities. SourceName, TargetName and
            // UserName are declared in this class and start as null.
            Generic.CopyValues(item, this, null);
        }

        /// <summary>
        /// Retorna el nombre del estado desde donde se evito
        /// </summary>
        public string SourceName { get; set; }

        /// <summary>
        /// Name of the target, paired with SourceName.
        /// </summary>
        public string TargetName { get; set; }

        /// <summary>
        /// Retorna el nombre del usuario a quien se le evito
        /// </summary>
        public string UserName { get; set; }
    }
}
