/*
 * Maps HistoryClosedInfo to ASMS_HISTORY_CLOSED in the given schema. Its columns match the
 * ASMS_HISTORY mapping, except that the author name is persisted in AUTHOR_NAME and the Id is not
 * generated by the database.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class HistoryClosedMapper : EntityTypeConfiguration<HistoryClosedInfo>
    {
        public HistoryClosedMapper(string schema)
        {
            ToTable("ASMS_HISTORY_CLOSED", schema);
            HasKey(x => x.Id);
            // With DatabaseGeneratedOption.None, EF writes the Id held by the entity on insert
            // instead of reading one back, so the caller must set it before saving.
            Property(x => x.Id).HasColumnName("ID").HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            Property(x => x.ItemId).HasColumnName("ITEM_ID");
            Property(x => x.ItemRev).HasColumnName("ITEM_REV");
            Property(x => x.ItemType).HasColumnName("ITEM_TYPE_ID");
            Property(x => x.Description).HasColumnName("DESCRIPTION");
            Property(x => x.Date).HasColumnName("CREATED");
            Property(x => x.UserId).HasColumnName("AUTHOR_ID");
            Property(x => x.Type).HasColumnName("ACTION_ID");
            Property(x => x.Visible).HasColumnName("VISIBLE");
            Property(x => x.DescriptionNoHtml).HasColumnName("DESCRIPTION_NOHTML");
            Property(x => x.UserName).HasColumnName("AUTHOR_NAME");
            Ignore(x => x.ActionName);
            Ignore(x => x.Details);           
        }
    }
}
