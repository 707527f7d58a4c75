namespace Renlaza.QUAMELIO.Data.Mapper
{
    using Renlaza.QUAMELIO.Entities;
    using System.Data.Entity.ModelConfiguration;

    /// <summary>
    /// ORM mapper class for MailFilterInfo.<br />
    /// Mapping of object to table QUAMELIO_MAIL_FILTER in data base.
    /// </summary>
    internal class MailFilterMapper : EntityTypeConfiguration<MailFilterInfo>
    {
        /// <summary>
        /// Constructor of the mapper which assigns the table name.
        /// </summary>
        /// <param name="schema">Name of the database schema.</param>
        public MailFilterMapper(string schema)
        {
            ToTable("QUAMELIO_MAIL_FILTER", schema);
            HasKey(translator => translator.Id);
            // The key column here is plain ID, not a CNF_ prefixed name.
            Property(translator => translator.Id).HasColumnName("ID");
            // ServerId is stored in CNF_ID, the same column name as the key of
            // QUAMELIO_MAIL_CONFIG; no relationship is configured here.
            Property(translator => translator.ServerId).HasColumnName("CNF_ID");
            Property(translator => translator.Text).HasColumnName("CNF_FILTERSTRING");
            Property(translator => translator.Type).HasColumnName("CNF_FILTER_TYPE");
        }
    }
}
