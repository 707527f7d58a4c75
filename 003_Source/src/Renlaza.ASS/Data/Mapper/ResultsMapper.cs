/*
 * Maps ResultsInfo onto ASS_SEARCH_RESULT in the given schema. Each row holds a user, project,
 * word, category and type, with first and last dates and a counter.
 */
using Renlaza.ASS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASS.Data.Mapper
{
    /// <summary>
    /// Mapper para la entidad ResultsInfo
    /// </summary>
    internal class ResultsMapper : EntityTypeConfiguration<ResultsInfo>
    {
        public ResultsMapper(string schema)
        {
            ToTable("ASS_SEARCH_RESULT", schema);
            HasKey(x => x.Id);

            ///MAPEOS
            Property(x => x.Id).HasColumnName("SERE_ID");
            Property(x => x.UserId).HasColumnName("SERE_USER_ID");
            Property(x => x.ProjectId).HasColumnName("SERE_PROJECT_ID");
            Property(x => x.Word).HasColumnName("SERE_WORD");
            // FolderId reads SERE_CATEGORY_ID; the property and column names differ, so queries
            // through EF must use FolderId.
            Property(x => x.FolderId).HasColumnName("SERE_CATEGORY_ID");
            Property(x => x.TypeId).HasColumnName("SERE_TYPE_ID");
            Property(x => x.First).HasColumnName("SERE_FIRST_DATE");
            Property(x => x.Last).HasColumnName("SERE_LAST_DATE");
            Property(x => x.Count).HasColumnName("SERE_COUNTER");
            // LastText has no column, so EF never fills it from the database and any value set on
            // it is not saved.
            Ignore(x => x.LastText);
        }
    }
}
