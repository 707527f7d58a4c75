namespace Renlaza.ASMS.Data.Mapper
{
    using Renlaza.ASMS.Entities;
    using System.Data.Entity.ModelConfiguration;

    /// <summary>
    /// Maps built-in times
    /// </summary>
    internal class TimeBuiltinMapper : EntityTypeConfiguration<TimeBuiltinInfo>
    {
        /// <summary>
        /// Build an instance of <see cref="TimeBuiltinMapper"/>
        /// </summary>
        /// <param name="schema">Database schema</param>
        public TimeBuiltinMapper(string schema)
        {
            #region Mapper

            // Unlike the other mappings, these columns carry no table prefix.
            this.ToTable("ASMS_TIMES_BUILTIN", schema);

            // Key
            HasKey(x => x.Id);

            // Columns
            this.Property(x => x.Id).HasColumnName("ID");
            this.Property(x => x.Name).HasColumnName("NAME");
            // Type maps to ITEM_TYPE_ID, the column that is also part of the key of the closed
            // time data.
            this.Property(x => x.Type).HasColumnName("ITEM_TYPE_ID");
            this.Property(x => x.ContractType).HasColumnName("TYPE_AGREE");

            #endregion
        }
    }
}
