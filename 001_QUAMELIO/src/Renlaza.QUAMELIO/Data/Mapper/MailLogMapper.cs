namespace Renlaza.QUAMELIO.Data.Mapper
{
    using System.Data.Entity.ModelConfiguration;
    using Renlaza.QUAMELIO.Entities;

    /// <summary>
    /// ORM mapper class for MailLogInfo.<br />
    /// Mapping of object to table QUAMELIO_MAIL_LOG in data base.
    /// </summary>
    internal class MailLogMapper : EntityTypeConfiguration<MailLogInfo>
    {
        /// <summary>
        /// Constructor of the mapper which assigns the table name.
        /// </summary>
        /// <param name="schema">Name of the database schema.</param>
        public MailLogMapper(string schema)
        {
            ToTable("QUAMELIO_MAIL_LOG", schema);
            // Only PLAP_ID identifies a log row; EF does not treat MessageId or UniqueId as
            // unique.
            HasKey(translator => translator.Id);
            Property(translator => translator.Id).HasColumnName("PLAP_ID");
            // ItemId and ConfigId are bare values; this mapping configures no relationship for
            // them.
            Property(translator => translator.ItemId).HasColumnName("PLAP_ID_QUAMELIO");
            Property(translator => translator.MessageId).HasColumnName("PLAP_MSG_ID");
            Property(translator => translator.Subject).HasColumnName("PLAP_MSG_SUBJECT");
            Property(translator => translator.Created).HasColumnName("PLAP_CREATEDATE");
            Property(translator => translator.Arrived).HasColumnName("PLAP_ARRIVEDATE");
            Property(translator => translator.Type).HasColumnName("TYPE");
            Property(translator => translator.ItemType).HasColumnName("ITEM_TYPE");
            // UniqueId and MessageId map to separate columns and are compared independently.
            Property(translator => translator.UniqueId).HasColumnName("UNIQUE_ID");
			Property(translator => translator.ConfigId).HasColumnName("CONFIG_ID");

        }
    }
}
