using Renlaza.ASMS.Entities;
using System;
using System.Web.Script.Serialization;
using System.Xml.Serialization;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Category opened information.
    /// </summary>
    [Serializable]
    public class CategoryOpenedInfo : CategoryInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryOpenedInfo"/> class.
        /// </summary>
        public CategoryOpenedInfo()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryOpenedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public CategoryOpenedInfo(CategoryInfo item)
        {
            // This uses the same pattern as CategoryClosedInfo: item goes first and this second to
            // Generic.CopyValues, and nothing else is set on the new instance.
            Generic.CopyValues(item, this); 
        }
    }
}
