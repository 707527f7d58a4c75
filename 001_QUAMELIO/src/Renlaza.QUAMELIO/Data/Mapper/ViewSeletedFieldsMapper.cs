/*
 * Maps the columns chosen for a view onto QUAMELIO_VIEW_SELECT in the given schema; each row ties
 * a column id to a view at a position.
 */
using Renlaza.QUAMELIO.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    internal class ViewSelectMapper : EntityTypeConfiguration<ViewSelectInfo>
    {
        public ViewSelectMapper(string schema)
        {
            ToTable("QUAMELIO_VIEW_SELECT", schema);
            HasKey(x => x.Id);

            Property(x => x.Id).HasColumnName("FESE_ID");
            Property(x => x.ColumnId).HasColumnName("FESE_COLUMN_ID");
            Property(x => x.ViewId).HasColumnName("FESE_FRONTEND_VIEW");
            Property(x => x.Position).HasColumnName("FESE_COLUMN_POSITION");

            // Member, Name and Key have no column and are not loaded or saved by EF.
            Ignore(x => x.Member);
            Ignore(x => x.Name);
            Ignore(x => x.Key);
        }
    }
}
