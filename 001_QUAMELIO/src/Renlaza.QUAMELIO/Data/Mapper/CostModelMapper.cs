namespace Renlaza.QUAMELIO.Data.Mapper
{
    using Renlaza.QUAMELIO.Entities;
    using System.Data.Entity.ModelConfiguration;

    /// <summary>
    /// ORM mapper class for CostModelInfo.<br />
    /// Mapping of object to table QUAMELIO_MODEL_COST_PRICE in data base.
    /// </summary>
    internal class CostModelMapper : EntityTypeConfiguration<CostModelInfo>
    {
        /// <summary>
        /// Constructor of the mapper which assigns the table name.
        /// </summary>
        /// <param name="schema">Name of the database schema.</param>
        public CostModelMapper(string schema)
        {
            ToTable("QUAMELIO_MODEL_COST_PRICE", schema);
            // Only MOD_ID identifies a cost model, so EF treats two rows with the same MOD_ID as
            // one entity.
            HasKey(translator => translator.Id);
            Property(translator => translator.Id).HasColumnName("MOD_ID");
            Property(translator => translator.Name).HasColumnName("MOD_NAME");
            Property(translator => translator.Description).HasColumnName("DESCRIPTION");
            // Column names must match the table exactly; this table uses PROYECT_ID, unlike the
            // PROJECT_ID column of the template table.
            Property(translator => translator.ProjectId).HasColumnName("PROYECT_ID");
        }
    }
}
