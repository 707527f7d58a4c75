using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// CategoryFieldInfo class
    /// </summary>
    [Serializable]
    public class CategoryFieldInfo
    {
        /// <summary>
        /// Gets or sets the CategoryId.
        /// </summary>
        public int CategoryId { get; set; }

        /// <summary>
        /// Gets or sets the FieldId.
        /// </summary>
        public int FieldId { get; set; }

        /// <summary>
        /// Gets or sets the Type.
        /// </summary>
        public MembershipType Type { get; set; }

        /// <summary>
        /// clone method.
        /// </summary>
        public CategoryFieldInfo Clone()
        {
            // Copies each property one by one. A property added to this class must also be added
            // here, or clones silently keep its default.
            return new CategoryFieldInfo()
            {
                CategoryId = this.CategoryId,
                FieldId = this.FieldId,
                Type = this.Type
            };
        }
    }
}
