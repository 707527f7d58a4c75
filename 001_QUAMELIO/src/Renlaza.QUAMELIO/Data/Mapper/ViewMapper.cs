/*
 * Maps saved view definitions onto QUAMELIO_VIEW in the given schema, keyed by FEVI_ID; no
 * property is marked ignored in this mapping.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.QUAMELIO.Entities;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    internal class ViewMapper : EntityTypeConfiguration<ViewInfo>
    {
        public ViewMapper(string schema)
        {
            ToTable("QUAMELIO_VIEW", schema);
            HasKey(x => x.Id);

            Property(x => x.Id).HasColumnName("FEVI_ID");
            Property(x => x.ProjectId).HasColumnName("FEVI_PROJECT");
            Property(x => x.Name).HasColumnName("FEVI_NAME");
            Property(x => x.Description).HasColumnName("FEVI_DESCRIPTION");
            // The select and where clauses and the conditions are each stored in their own column,
            // next to the view's project, category and model ids.
            Property(x => x.SelectClause).HasColumnName("FEVI_SELECT_CLAUSE");
            Property(x => x.WhereClause).HasColumnName("FEVI_WHERE_CLAUSE");
            Property(x => x.Type).HasColumnName("FEVI_APPLI_CATEGORY");
            Property(x => x.ModelId).HasColumnName("MODEL_ID");
            Property(x => x.Condition).HasColumnName("CONDITIONS");
            Property(x => x.IsBuiltin).HasColumnName("BUILTIN");
        }
    }
}
