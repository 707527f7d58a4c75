using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Relacion entre un item y un ci (incidente, solicitud o problema)
    /// </summary>
    [Serializable]
    public class CIItemOpenedInfo : RelationInfo
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CIItemOpenedInfo"/> class.
        /// </summary>
        public CIItemOpenedInfo() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CIItemOpenedInfo"/> class.
        /// </summary>
        /// <param name="item">El item.</param>
        public CIItemOpenedInfo(RelationInfo item)
        {
            Generic.CopyValues(item, this);
        }
    }
}
