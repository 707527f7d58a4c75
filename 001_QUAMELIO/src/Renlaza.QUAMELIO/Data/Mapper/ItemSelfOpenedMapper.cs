namespace Renlaza.QUAMELIO.Data.Mapper
{
    using System.Data.Entity.ModelConfiguration;
    using Renlaza.QUAMELIO.Entities;
    using Renlaza.ASMS.Entities;

    /// <summary>
    /// ORM mapper class for ItemSelfOpenedInfo.<br />
    /// Mapping of object to table QUAMELIO_ITEM_RELATION in data base.
    /// </summary>
    internal class ItemSelfOpenedMapper : EntityTypeConfiguration<ItemSelfOpenedInfo>
    {
        /// <summary>
        /// Constructor of the mapper which assigns the table name.
        /// </summary>
        /// <param name="schema">Name of the database schema.</param>
        public ItemSelfOpenedMapper(string schema)
        {
            // This mapping has the same columns and composite key as ItemSelfClosedMapper; only
            // the table differs.
            ToTable("QUAMELIO_ITEM_RELATION", schema);
            // A link is identified by parent, child and type together, so one pair of items may
            // appear once per relation type.
            HasKey(translator => new { translator.ParentId, translator.ChildId, translator.TypeId });
            Property(translator => translator.ParentId).HasColumnName("SOURCE_ID");
            Property(translator => translator.ChildId).HasColumnName("TARGET_ID");
            Property(translator => translator.TypeId).HasColumnName("RELATION_TYPE_ID");
            Property(translator => translator.UserId).HasColumnName("AUTHOR_ID");
            Property(translator => translator.Created).HasColumnName("CREATED_DATE");
        }
    }
}
