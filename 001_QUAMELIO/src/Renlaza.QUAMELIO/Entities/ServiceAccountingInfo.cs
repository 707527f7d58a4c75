using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Service Accounting Info
    /// </summary>
    public class ServiceAccountingInfo
    {
        /// <summary>
        /// Id value.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public int Id { get; set; }
        /// <summary>
        /// Service value.
        /// </summary>
        /// <value>
        /// The service identifier.
        /// </value>
        public int ServiceId { get; set; }
        /// <summary>
        /// Item type value.
        /// </summary>
        /// <value>
        /// The type of the item.
        /// </value>
        public RenlazaType ItemType { get; set; }
        /// <summary>
        /// Count of events or items.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public int? Count { get; set; }
        /// <summary>
        /// Cost value.
        /// </summary>
        /// <value>
        /// The cost.
        /// </value>
        public double? Cost { get; set; }
        /// <summary>
        /// Effort value.
        /// </summary>
        /// <value>
        /// The effort.
        /// </value>
        public double? Effort { get; set; }
        /// <summary>
        /// Price value.
        /// </summary>
        /// <value>
        /// The price.
        /// </value>
        public double? Price { get; set; }
    }

    /// <summary>
    /// Service Accounting info list.
    /// </summary>
    [Serializable]
    public class ServiceAccountingList
    {
        /// <summary>
        /// The list of service account data.
        /// </summary>
        /// <value>The list.</value>
        public List<ServiceAccountingInfo> List { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceAccountingList"/> class.
        /// </summary>
        public ServiceAccountingList()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceAccountingList"/> class.
        /// </summary>
        /// <param name="list">The list.</param>
        public ServiceAccountingList(List<ServiceAccountingInfo> list)
        {
            // Stores the caller's list reference, not a copy, so later changes to that list show
            // through this object. A null list is accepted and makes every getter return null.
            this.List = list;
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <param name="itemType">Type of the item.</param>
        /// <returns>ServiceAccountingInfo.</returns>
        private ServiceAccountingInfo GetItem(int itemType)
        {
            ServiceAccountingInfo item = null;

            // A null List is treated as having no entries.
            if (this.List != null)
            {
                // Find returns the first entry whose ItemType, cast to int, equals itemType, or
                // null when none matches. With duplicate entries for one type, later ones are
                // never seen.
                item = this.List.Find(x => (int)x.ItemType == itemType);

            }

            return item;
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <param name="itemType">Type of the item.</param>
        /// <returns>System.Nullable&lt;System.Int32&gt;.</returns>
        public int? GetCount(int itemType)
        {
            int? value = null;
            ServiceAccountingInfo item = GetItem(itemType);

            // Null comes back both when no entry matches and when the matching entry has no Count,
            // so callers cannot tell the two apart. Example: with one entry of type 2 and Count 5,
            // GetCount(2) is 5 and GetCount(3) is null.
            if (item != null)
            {
                value = item.Count;
            }

            return value;
        }
        /// <summary>
        /// Gets the cost.
        /// </summary>
        /// <param name="itemType">Type of the item.</param>
        /// <returns>System.Nullable&lt;System.Double&gt;.</returns>
        public double? GetCost(int itemType)
        {
            double? value = null;
            // GetCost, GetEffort and GetPrice follow the same lookup and null rules as GetCount.
            ServiceAccountingInfo item = GetItem(itemType);

            if (item != null)
            {
                value = item.Cost;
            }

            return value;
        }
        /// <summary>
        /// Gets the effort.
        /// </summary>
        /// <param name="itemType">Type of the item.</param>
        /// <returns>System.Nullable&lt;System.Double&gt;.</returns>
        public double? GetEffort(int itemType)
        {
            double? value = null;
            ServiceAccountingInfo item = GetItem(itemType);

            if (item != null)
            {
                value = item.Effort;
            }

            return value;
        }
        /// <summary>
        /// Gets the price.
        /// </summary>
        /// <param name="itemType">Type of the item.</param>
        /// <returns>System.Nullable&lt;System.Double&gt;.</returns>
        public double? GetPrice(int itemType)
        {
            double? value = null;
            ServiceAccountingInfo item = GetItem(itemType);

            if (item != null)
            {
                value = item.Price;
            }

            return value;
        }
    }

}
