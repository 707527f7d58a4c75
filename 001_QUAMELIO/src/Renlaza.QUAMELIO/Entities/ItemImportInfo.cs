using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Item import information
    /// </summary>
    [Serializable]
    public class ItemImportInfo : ItemInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemImportInfo" /> class.
        /// </summary>
        public ItemImportInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemImportInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ItemImportInfo(ItemInfo item)
        {
            // Wraps an existing ItemInfo by passing item and this to Generic.CopyValues. The
            // Old*Id properties declared on this class are all nullable and start as null. They
            // hold values only if that call writes them or later code assigns them, so a null
            // Old*Id means no value was assigned, which is distinct from an id of zero.
            Generic.CopyValues(item, this);
        }

        /// <summary>
        /// Gets or sets the old category id.
        /// </summary>
        /// <value>The old category id.</value>
        public int? OldCategoryId { get; set; }

        /// <summary>
        /// Gets or sets the old service id.
        /// </summary>
        /// <value>The old service id.</value>
        public int? OldServiceId { get; set; }

        /// <summary>
        /// Gets or sets the old state id.
        /// </summary>
        /// <value>The old state id.</value>
        public int? OldStateId { get; set; }

        /// <summary>
        /// Gets or sets the old priority id.
        /// </summary>
        /// <value>The old priority id.</value>
        public int? OldPriorityId { get; set; }

        /// <summary>
        /// Gets or sets the old urgency id.
        /// </summary>
        /// <value>The old urgency id.</value>
        public int? OldUrgencyId { get; set; }

        /// <summary>
        /// Gets or sets the old impact id.
        /// </summary>
        /// <value>The old impact id.</value>
        public int? OldImpactId { get; set; }

        /// <summary>
        /// Gets or sets the old registry type id.
        /// </summary>
        /// <value>The old registry type id.</value>
        public int? OldRegistryTypeId { get; set; }

        /// <summary>
        /// Gets or sets the old sla id.
        /// </summary>
        /// <value>The old sla id.</value>
        public int? OldSlaId { get; set; }

        /// <summary>
        /// Gets or sets the old uc id.
        /// </summary>
        /// <value>The old uc id.</value>
        public int? OldUcId { get; set; }

        /// <summary>
        /// Gets or sets the old ola id.
        /// </summary>
        /// <value>The old ola id.</value>
        public int? OldOlaId { get; set; }
    }
}
