/*
 * Maps cost center item entities to ASMS_COST_CENTER_CONTRACT in the given schema. Each row stores
 * the item, its cost center, the item type and a percentage, while CostCenterName and
 * CostCenterCode stay outside the model.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Clase CostCenterItemMapper
    /// </summary>
    internal class CostCenterItemMapper : EntityTypeConfiguration<CostCenterItemInfo>
    {
        /// <summary>
        /// Constructor CostCenterItemMapper.
        /// </summary>
        /// <param name="schema">Esquema de base de datos a usar.</param>
        public CostCenterItemMapper(string schema)
        {
            this.ToTable("ASMS_COST_CENTER_CONTRACT", schema);
            this
                .HasKey(appology => appology.Id);

            this.Property(item => item.Id)
                .HasColumnName("FL_INT_COSTCENTER_SUPPORT_ID");
            this.Property(item => item.ItemId)
                .HasColumnName("FL_INT_COUNTABLESUPPORT_ID");
            this.Property(item => item.CostCenterId)
                .HasColumnName("FL_STR_COSTCENTER_ID");
            this.Property(item => item.ItemType)
                .HasColumnName("ITEM_TYPE_ID");
            this.Property(item => item.Percentage)
                .HasColumnName("FL_INT_PERCENTAGE");
            // These two properties are ignored, so queries on this set never fill them and saves
            // never write them; any value they hold comes from code outside this mapping.
            this.Ignore(item => item.CostCenterName);
            this.Ignore(item => item.CostCenterCode);
        }
    }
}
