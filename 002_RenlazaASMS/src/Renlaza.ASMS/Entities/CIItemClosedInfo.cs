using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Relacion entre un ci y un item (solicitud, incidente o problema
    /// </summary>
    [Serializable]
    public class CIItemClosedInfo : RelationInfo
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CIItemClosedInfo"/> class.
        /// </summary>
        public CIItemClosedInfo() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CIItemClosedInfo"/> class.
        /// </summary>
        /// <param name="item">El item.</param>
        public CIItemClosedInfo(RelationInfo item)
        {
            Generic.CopyValues(item, this);
        }
    }
}
