using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// CategoryTimeInfo class
    /// </summary>
    [Serializable]
    public class CategoryTimeInfo
    {
        /// <summary>
        /// Gets or sets the CategoryId.
        /// </summary>
        public int CategoryId { get; set; }

        /// <summary>
        /// Gets or sets the TimeId.
        /// </summary>
        public int TimeId { get; set; }

        /// <summary>
        /// Gets or sets the Type.
        /// </summary>
        public MembershipType Type { get; set; }

        /// <summary>
        /// clone method.
        /// </summary>
        public CategoryTimeInfo Clone()
        {
            // Copies each property one by one. A property added to this class must also be added
            // here, or clones silently keep its default.
            return new CategoryTimeInfo()
            {
                CategoryId = this.CategoryId,
                TimeId = this.TimeId,
                Type = this.Type
            };
        }
    }
}
