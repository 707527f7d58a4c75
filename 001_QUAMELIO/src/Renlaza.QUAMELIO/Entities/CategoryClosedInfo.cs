using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Category closed information.
    /// </summary>
    [Serializable]
    public class CategoryClosedInfo : CategoryInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryClosedInfo"/> class.
        /// </summary>
        public CategoryClosedInfo()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryClosedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public CategoryClosedInfo(CategoryInfo item)
        {
            // The only work done here is handing item and this to Generic.CopyValues, so this
            // instance holds whatever that call writes from item.
            Generic.CopyValues(item, this);
        }
    }
}
