/*
 * Maps cost entries to ASMS_COST in the given schema, one column per property, with CostCenterCode
 * left out of the model.
 */
using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Clase CostMapper.
    /// </summary>
    internal class CostMapper : EntityTypeConfiguration<CostInfo>
    {
        /// <summary>
        /// Constructor CostMapper.
        /// </summary>
        /// <param name="schema">Esquema de base de datos a usar.</param>
        public CostMapper(string schema)
        {
            ToTable("ASMS_COST", schema);

            // Id
            HasKey(cost => cost.Id);
            Property(cost => cost.Id)
                .HasColumnName("ID");

            Property(cost => cost.CostCenterId)
               .HasColumnName("COST_CENTER_ID");

            // Date is stored in VALUE_DATE, so queries that filter on Date translate to that
            // column.
            Property(cost => cost.Date)
                .HasColumnName("VALUE_DATE");

            Property(cost => cost.Name)
                .HasColumnName("NAME");

            Property(cost => cost.Description)
                .HasColumnName("DESCRIPTION");

            Property(cost => cost.Value)
                .HasColumnName("VALUE");

            // Value and OriginalValue are separate columns, so changing one through EF leaves the
            // other as stored.
            Property(cost => cost.OriginalValue)
                .HasColumnName("ORIGINAL_VALUE");

            Property(cost => cost.ParentId)
                .HasColumnName("PARENT_ID");

            Property(cost => cost.Type)
                .HasColumnName("TYPE");

            // ItemId is persisted in PARENT_TYPE, and anything reading the table directly must
            // look there for it.
            Property(cost => cost.ItemId)
                .HasColumnName("PARENT_TYPE");

            // CostCenterCode has no column, so EF neither loads nor saves it.
            Ignore(cost => cost.CostCenterCode);
        }
    }
}
