/*
 * Configures how Entity Framework maps ArticleOpenedInfo onto the ASS_ARTICLE table of the schema
 * passed in. Each persisted property gets its column, and every remaining property is dropped from
 * the model. The constructor only records this configuration; it takes effect once the mapper is
 * registered with the model builder. That registration's schema string decides which database
 * schema the table is read from.
 */
using Renlaza.ASMS.Entities;
using Renlaza.ASS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASS.Data.Mapper
{
    /// <summary>
    /// Mapper para la entidad ArticleOpenedInfo
    /// </summary>
    internal class ArticleOpenedMapper : EntityTypeConfiguration<ArticleOpenedInfo>
    {
        public ArticleOpenedMapper(string schema)
        {
            // The table name is fixed but the schema comes from the caller, so the same mapping
            // can point at different schemas.
            ToTable("ASS_ARTICLE", schema);
            HasKey(x => x.Id);
            ///MAPEOS
            Property(x => x.Id).HasColumnName("ID");
            // OpenedDate is stored in CREATED_DATE, not in a column of its own. Precision 6 keeps
            // fractional seconds to six digits for this date and the next two.
            Property(x => x.OpenedDate).HasColumnName("CREATED_DATE").HasPrecision(6);
            Property(x => x.ModifiedDate).HasColumnName("MODIFIED_DATE").HasPrecision(6);
            Property(x => x.ClosedDate).HasColumnName("CLOSED_DATE").HasPrecision(6);
            // HitTotal and RatingTotal are read straight from the HIT and RATING columns; nothing
            // in this mapping derives them from ASS_HIT or ASS_RATING.
            Property(x => x.HitTotal).HasColumnName("HIT");
            Property(x => x.RatingTotal).HasColumnName("RATING");
            Property(x => x.Content).HasColumnName("CONTENT");
            Property(x => x.Url).HasColumnName("URL");
            Property(x => x.StrId).HasColumnName("IDENTIFIER");
            Property(x => x.Keyword).HasColumnName("KEYWORD");
            Property(x => x.Description).HasColumnName("DESCRIPTION");
            Property(x => x.StateId).HasColumnName("STATE_ID");
            Property(x => x.PreviousStateId).HasColumnName("PREVIOUS_STATUS_ID");
            Property(x => x.TypeId).HasColumnName("TYPE_ID");
            Property(x => x.ClassId).HasColumnName("CLASS_ID");
            Property(x => x.Title).HasColumnName("TITLE");
            Property(x => x.AuthorId).HasColumnName("AUTHOR_ID");
            Property(x => x.ResponsibleId).HasColumnName("RESPONSIBLE_ID");
            Property(x => x.GroupId).HasColumnName("GROUP_ID");
            Property(x => x.ModifierId).HasColumnName("MODIFIER_ID");
            Property(x => x.ReasonId).HasColumnName("REASON_ID");
            Property(x => x.InterfaceId).HasColumnName("INTERFACE_ID");
            Property(x => x.Public).HasColumnName("IS_PUBLIC");
            Property(x => x.ProjectId).HasColumnName("PROJECT_ID");
            Property(x => x.IntegrationId).HasColumnName("INTEGRATION_ID");
            // The properties ignored from here on have no column, so EF neither loads nor saves
            // them. They keep whatever value the caller sets after a query and are lost on save.
            Ignore(x => x.TypeName);
            Ignore(x => x.ResponsibleName);
            Ignore(x => x.GroupName);
            Ignore(x => x.ReasonName);
            Ignore(x => x.StateName);
            Ignore(x => x.ProjectName);
            Ignore(x => x.ModifierName);
            Ignore(x => x.AuthorName);
            Ignore(x => x.StringStatusColor);
            Ignore(x => x.IsPublic);
            Ignore(x => x.StatusColor);
            Ignore(x => x.ColorToHex);
            Ignore(x => x.Fields);
            Ignore(x => x.Additionals);
            Ignore(x => x.isClosed);
            Ignore(x => x.FinalStatus);
            Ignore(x => x.isFavorite);
            Ignore(x => x.isImported);
            Ignore(x => x.ClassName);
            Ignore(x => x.HasNewNote);
            Ignore(x => x.NoteAuthor);
            Ignore(x => x.NoteText);
            Ignore(x => x.Changes);
        }
    }
}
