/*
 * Maps KeywordInfo onto ASS_KEYWORD in the given schema, linking each word to an article through
 * KEYW_SOLUTION_ID along with its public flag, relevance and Lru values.
 */
using Renlaza.ASS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASS.Data.Mapper
{
    /// <summary>
    /// Mapper para la entidad KeywordInfo
    /// </summary>
    internal class KeywordMapper : EntityTypeConfiguration<KeywordInfo>
    {
        public KeywordMapper(string schema)
        {
            ToTable("ASS_KEYWORD", schema);
            HasKey(x => x.Id);

            ///MAPEOS
            Property(x => x.Id).HasColumnName("KEYW_IDX_CATALOG_ID");
            Property(x => x.Word).HasColumnName("KEYW_WORD");
            Property(x => x.ArticleId).HasColumnName("KEYW_SOLUTION_ID");
            Property(x => x.Public).HasColumnName("KEYW_PUBLIC");
            Property(x => x.Relevance).HasColumnName("KEYW_RELEVANCE");
            Property(x => x.Lru).HasColumnName("KEYW_LRU");
        }
    }
}
