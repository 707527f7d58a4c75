/*
 * Configures the Entity Framework mapping of ArticleDWInfo to the ASS_ARTICLE_DW table in the
 * given schema. The key joins Id with ModifiedDate, so one article can have many rows, one per
 * modification time. The column names and ignored properties are the same, property for property,
 * as those set for ArticleDWLastInfo. Unlike that mapping, Id carries no DatabaseGeneratedOption
 * setting here.
 */
using System.Collections.Generic;
using System.Data.Entity.ModelConfiguration;
using System.Drawing;

using Renlaza.ASMS.Entities;
using Renlaza.ASS.Entities;

namespace Renlaza.ASS.Data.Mapper
{
	/// <summary>
	/// Clase Mapper para Article Datawarehouse
	/// </summary>
	internal class ArticleDWMapper : EntityTypeConfiguration<ArticleDWInfo>
	{
		/// <summary>
		/// Constructor por defecto de la clase ArticleDWMapper
		/// </summary>
		/// <param name="schema">esquema por defecto</param>
		public ArticleDWMapper(string schema)
		{
			//Table
			this.ToTable("ASS_ARTICLE_DW", schema);

			//Keys
			this.HasKey(x => new { x.Id, x.ModifiedDate });

			//Properties
			this.Property(x => x.Id).HasColumnName("ID");

			this.Property(x => x.OpenedDate).HasColumnName("CREATED_DATE")
											.HasPrecision(6);

			// ModifiedDate is part of the key, so its six stored fractional digits decide
			// identity. For example, edits of one Id at .1234561 and .1234564 seconds both store
			// as .123456 and would be the same row.
			this.Property(x => x.ModifiedDate).HasColumnName("MODIFIED_DATE")
											  .HasPrecision(6);

			this.Property(x => x.ClosedDate).HasColumnName("CLOSED_DATE")
											.HasPrecision(6);
						
			this.Property(x => x.HitTotal).HasColumnName("HIT");   
			
			this.Property(x => x.RatingTotal).HasColumnName("RATING");
			
			this.Property(x => x.Content).HasColumnName("CONTENT");
			
			this.Property(x => x.Url).HasColumnName("URL");
			
			this.Property(x => x.StrId).HasColumnName("IDENTIFIER");
			
			this.Property(x => x.Keyword).HasColumnName("KEYWORD");
			
			this.Property(x => x.Description).HasColumnName("DESCRIPTION");
			
			this.Property(x => x.StateId).HasColumnName("STATE_ID");
			
			// The column is PREVIOUS_STATUS_ID, with STATUS where the current value's column uses
			// STATE_ID.
			this.Property(x => x.PreviousStateId).HasColumnName("PREVIOUS_STATUS_ID");
			
			this.Property(x => x.TypeId).HasColumnName("TYPE_ID");
			
			this.Property(x => x.ClassId).HasColumnName("CLASS_ID");
			
			this.Property(x => x.Title).HasColumnName("TITLE");
			
			this.Property(x => x.AuthorId).HasColumnName("AUTHOR_ID");
			
			this.Property(x => x.ResponsibleId).HasColumnName("RESPONSIBLE_ID");

			this.Property(x => x.GroupId).HasColumnName("GROUP_ID");

			this.Property(x => x.ModifierId).HasColumnName("MODIFIER_ID");

			this.Property(x => x.ReasonId).HasColumnName("REASON_ID");
			
			this.Property(x => x.InterfaceId).HasColumnName("INTERFACE_ID");
         
            // Only Public is stored, in IS_PUBLIC. IsPublic is ignored below and is not loaded
            // from this column.
            this.Property(x => x.Public).HasColumnName("IS_PUBLIC");
			
			this.Property(x => x.ProjectId).HasColumnName("PROJECT_ID");
			
			this.Property(x => x.IntegrationId).HasColumnName("INTEGRATION_ID");
			
			this.Property(x => x.TypeName).HasColumnName("TYPE_NAME");

			this.Property(x => x.ResponsibleName).HasColumnName("RESPONSIBLE_NAME");

			this.Property(x => x.GroupName).HasColumnName("GROUP_NAME");

			this.Property(x => x.ReasonName).HasColumnName("REASON_NAME");

			this.Property(x => x.StateName).HasColumnName("STATE_NAME");

			this.Property(x => x.ProjectName).HasColumnName("PROJECT_NAME");

			this.Property(x => x.ModifierName).HasColumnName("MODIFIER_NAME");
			
			this.Property(x => x.AuthorName).HasColumnName("AUTHOR_NAME");
			
			// The color is kept as text in STATE_COLOR. StatusColor and ColorToHex are excluded,
			// so neither is read from the table.
			this.Property(x => x.StringStatusColor).HasColumnName("STATE_COLOR");
			
			this.Property(x => x.FinalStatus).HasColumnName("STATE_FINAL");
			
			this.Property(x => x.Note).HasColumnName("NOTE");
			
			// Nuevos atributos
			this.Ignore<bool>(x => x.IsPublic);
						
			this.Ignore<Color>(x => x.StatusColor);

			this.Ignore<string>(x => x.ColorToHex);

			// Excluding Fields, Additionals and Changes keeps Entity Framework from expecting
			// related tables or columns for these lists. Their contents are not saved with the
			// row.
			this.Ignore<FieldDataList>(x => x.Fields);

			this.Ignore<List<FieldDataInfo>>(x => x.Additionals);

			this.Ignore<bool>(x => x.isClosed);

			this.Ignore<bool>(x => x.isFavorite);

			this.Ignore<bool>(x => x.isImported);

			this.Ignore<string>(x => x.ClassName);

			this.Ignore<bool>(x => x.HasNewNote);

			// NoteAuthor and NoteText are excluded while Note is mapped, so NOTE is the only note
			// value read from each row.
			this.Ignore<int?>(x => x.NoteAuthor);

			this.Ignore<string>(x => x.NoteText);

			this.Ignore<List<HistoryDetailInfo>>(x => x.Changes);
		}
	}
}
