/*
 * Maps news entities to ASMS_NEWS in the given schema, covering author, title, subtitle, body,
 * dates, order, visibility and project. Every property listed here is both loaded and saved by
 * Entity Framework.
 */
using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;
namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// La clase NewsMapper.cs
    /// </summary>
    internal class NewsMapper : EntityTypeConfiguration<NewsInfo>
    {
        /// <summary>
        /// Constructor NewsMapper.
        /// </summary>
        /// <param name="schema">Esquema de base de datos a usar.</param>
        public NewsMapper(string schema)
        {
            this.ToTable("ASMS_NEWS", schema);
            // Id alone is the key, so EF tracks one news entity per FL_NEWS_ID.
            this.HasKey(news => news.Id);
            // Id
            this.Property(news => news.Id)
                .HasColumnName("FL_NEWS_ID");
            this.Property(news => news.UserId)
                .HasColumnName("FL_COD_USER");
            this.Property(news => news.Title)
                .HasColumnName("FL_NEWS_TITLE");
            // Body is stored in FL_NEWS rather than in a column named after the property.
            this.Property(news => news.Body)
                .HasColumnName("FL_NEWS");
            this.Property(news => news.NewsDate)
                .HasColumnName("FL_NEWS_DATE");
            this.Property(news => news.Order)
                .HasColumnName("FL_NEWS_ORDER");
            this.Property(news => news.Visible)
                .HasColumnName("FL_VISIBLE");
            this.Property(news => news.ProjectId)
                .HasColumnName("FL_PROJECT_ID");
            // NewsDate and PublishDate are distinct columns, and EF keeps them independent of each
            // other.
            this.Property(news => news.PublishDate)
                .HasColumnName("FL_PUBLISH_DATE");
            this.Property(news => news.Subtitle)
                .HasColumnName("FL_NEWS_SUBTITLE");
        }
    }
}
