/*
 * Maps ArticleSelfDWInfo, a relation from one article to another, to ASS_ARTICLE_SELF_DW in the
 * given schema. The key joins parent, child, relation type and creation time, so the same pair and
 * type can be recorded at several times.
 */
using System.Data.Entity.ModelConfiguration;

using Renlaza.ASMS.Entities;
using Renlaza.ASS.Entities;

namespace Renlaza.ASS.Data.Mapper
{
	/// <summary>
	/// Clase Mapper para ArticleSelf
	/// </summary>
	internal class ArticleSelfDWMapper : EntityTypeConfiguration<ArticleSelfDWInfo>
	{
		/// <summary>
		/// Constructor por defecto de la clase ArticleSelfDWMapper
		/// </summary>
		/// <param name="schema">esquema por defecto</param>
		public ArticleSelfDWMapper(string schema)
		{
			//Table
			this.ToTable("ASS_ARTICLE_SELF_DW", schema);
			
			//Keys
			this.HasKey(x => new { x.ParentId, x.ChildId, x.TypeId, x.Created });

			// Propiedades
			this.Property(x => x.ParentId).HasColumnName("ARSE_ARTICLE_PARENT");
			
			this.Property(x => x.ChildId).HasColumnName("ARSE_ARTICLE_CHILD");
			
			this.Property(x => x.TypeId).HasColumnName("RELATION_TYPE_ID");
        
            // UserId and UserName come from the AUTHOR_ID and AUTHOR_NAME columns.
            this.Property(x => x.UserId).HasColumnName("AUTHOR_ID");
			
			// Created is part of the key but has no precision set, unlike the article date
			// columns, so the provider's default applies.
			this.Property(x => x.Created).HasColumnName("CREATED_DATE");
			
			this.Property(x => x.SourceName).HasColumnName("RELATION_SOURCE_NAME");

			this.Property(x => x.TargetName).HasColumnName("RELATION_TARGET_NAME");

			this.Property(x => x.UserName).HasColumnName("AUTHOR_NAME");
		}
	}
}
