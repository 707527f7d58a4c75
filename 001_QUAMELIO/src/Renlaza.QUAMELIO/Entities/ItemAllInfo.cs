using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Set of item fields.
    /// </summary>
    [Serializable]
    public class ItemAllInfo : ItemInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemAllInfo"/> class.
        /// </summary>
        public ItemAllInfo()
        { 
        }
    }

    /// <summary>
    /// Item Identifiers info
    /// </summary>
    public class ItemLoadInfo
    {
        /// <summary>
        /// ID of item load
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Project Id value
        /// </summary>
        public int ProjectId { get; set; }
        /// <summary>
        /// Event registration type.
        /// </summary>
        public RenlazaType Type { get; set; }

        /// <summary>
        /// GroupId, UserId and Load are nullable, so any of them may be absent. Check HasValue
        /// before reading Value, which throws InvalidOperationException when empty.
        /// </summary>
        public int? GroupId { get; set; }

        public int? UserId { get; set; }

        public int? Load { get; set; }
    }

    /// <summary>
    /// Item identifiers by project and type.
    /// </summary>
    public class ItemIdsInfo
    {
        /// <summary>
        /// Project Id value
        /// </summary>
        public int ProjectId { get; set; }
        /// <summary>
        /// Item registration type.
        /// </summary>
        public RenlazaType Type { get; set; }
        /// <summary>
        /// Item Id value
        /// </summary>
        public int? ItemId { get; set; }
    }
}
