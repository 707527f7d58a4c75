namespace Renlaza.QUAMELIO.Data.Mapper
{
    using Renlaza.QUAMELIO.Entities;
    using System.Data.Entity.ModelConfiguration;
    using Renlaza.ASMS.Entities;

    /// <summary>
    /// ORM mapper class for ItemSelfClosedInfo.<br />
    /// Mapping of object to table QUAMELIO_ITEM_RELATION_CLOSED in data base.
    /// </summary>
    internal class ItemSelfClosedMapper : EntityTypeConfiguration<ItemSelfClosedInfo>
    {
        /// <summary>
        /// Constructor of the mapper which assigns the table name.
        /// </summary>
        /// <param name="schema">Name of the database schema.</param>
        public ItemSelfClosedMapper(string schema)
        {
            ToTable("QUAMELIO_ITEM_RELATION_CLOSED", schema);
            // The key spans parent, child and relation type, so one pair of items can be linked
            // once per type; a row with all three equal is the same entity.
            HasKey(translator => new { translator.ParentId, translator.ChildId, translator.TypeId });
            Property(translator => translator.ParentId).HasColumnName("SOURCE_ID");
            Property(translator => translator.ChildId).HasColumnName("TARGET_ID");
            Property(translator => translator.TypeId).HasColumnName("RELATION_TYPE_ID");
            // Author and creation date are outside the key, so changing them updates the existing
            // link instead of adding a new one.
            Property(translator => translator.UserId).HasColumnName("AUTHOR_ID");
            Property(translator => translator.Created).HasColumnName("CREATED_DATE");
        }
    }
}
