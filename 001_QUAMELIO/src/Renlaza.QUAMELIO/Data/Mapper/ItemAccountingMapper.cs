/*
 * Maps item accounting entries onto QUAMELIO_ITEM_ACCOUNTING in the caller's schema. Each entry
 * links a user and an item and stores effort, cost, price, both surcharges and both percentages.
 */
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    using Renlaza.QUAMELIO.Entities;

    /// <summary>
    /// Represents a asset accounting.
    /// </summary>
    internal class ItemAccountingMapper : EntityTypeConfiguration<ItemAccountingInfo>
    {
        public ItemAccountingMapper(string schema)
        {
            ToTable("QUAMELIO_ITEM_ACCOUNTING", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.UserId).HasColumnName("USER_ID");
            Property(x => x.ItemId).HasColumnName("ITEM_ID");
            // Date is stored in VALUE_DATE. No column type is set here, so EF's convention for the
            // property's type decides it.
            Property(x => x.Date).HasColumnName("VALUE_DATE");
            Property(x => x.Effort).HasColumnName("EFFORT");
            Property(x => x.Cost).HasColumnName("COST");
            Property(x => x.Price).HasColumnName("PRICE");
            Property(x => x.CostSurcharge).HasColumnName("COST_SURCHARGE");
            Property(x => x.PriceSurcharge).HasColumnName("PRICE_SURCHARGE");
            // The percentage columns sit beside the surcharge columns, and each keeps its own
            // value.
            Property(x => x.CostPercentage).HasColumnName("COST_PERCENTAGE");
            Property(x => x.PricePercentage).HasColumnName("PRICE_PERCENTAGE");
        }
    }
}
