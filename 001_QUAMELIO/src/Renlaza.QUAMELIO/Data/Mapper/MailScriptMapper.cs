/*
 * Configures Entity Framework to map MailScriptInfo onto QUAMELIO_MAIL_TEMPLATE in the given
 * schema, keyed by PLTE_ID. Category, service, customer, author, status and urgency are stored as
 * ID columns only, while their display names are kept out of the model.
 */
namespace Renlaza.QUAMELIO.Data.Mapper
{
    using System.Data.Entity.ModelConfiguration;
    using Renlaza.QUAMELIO.Entities;

    /// <summary>
    /// ORM mapper class for MailScriptInfo.<br />
    /// Mapping of object to table QUAMELIO_MAIL_TEMPLATE in data base.
    /// </summary>
    internal class MailScriptMapper : EntityTypeConfiguration<MailScriptInfo>
    {
        /// <summary>
        /// Constructor of the mapper which assigns the table name.
        /// </summary>
        /// <param name="schema">Name of the database schema.</param>
        public MailScriptMapper(string schema)
        {
            ToTable("QUAMELIO_MAIL_TEMPLATE", schema);
            // A single-column key means EF tracks instances by Id, so two instances with the same
            // Id cannot be attached to one context.
            HasKey(translator => translator.Id);
            Property(translator => translator.Id).HasColumnName("PLTE_ID");
            Property(translator => translator.Name).HasColumnName("PLTE_NAME");
            Property(translator => translator.Description).HasColumnName("DESCRIPTION");
            Property(translator => translator.Created).HasColumnName("PLTE_CREATED");
            Property(translator => translator.ProjectId).HasColumnName("PROJECT_ID");
            Property(translator => translator.Type).HasColumnName("TYPE_ID");
            // These ID columns are plain scalars here; this mapper configures no relationship, so
            // EF does not load the related rows.
            Property(translator => translator.CategoryId).HasColumnName("CATEGORY_ID");
            Property(translator => translator.ServiceId).HasColumnName("SERVICE_ID");
            Property(translator => translator.CustomerId).HasColumnName("CUSTOMER_ID");
            Property(translator => translator.AuthorId).HasColumnName("AUTHOR_ID");
            Property(translator => translator.StatusId).HasColumnName("STATUS_ID");
            Property(translator => translator.UrgencyId).HasColumnName("URGENCY_ID");
            Property(translator => translator.RegistryTypeId).HasColumnName("REGISTRY_TYPE_ID");
            // The name properties have no column, so EF never fills them when loading, and
            // anything that shows them has to set them separately.
            Ignore(translator => translator.CategoryName);
            Ignore(translator => translator.ServiceName);
            Ignore(translator => translator.CustomerName);
            Ignore(translator => translator.AuthorName);
            Ignore(translator => translator.StatusName);
            Ignore(translator => translator.UrgencyName);
        }
    }
}
