/*
 * Tells Entity Framework how MailConfigInfo maps onto the QUAMELIO_MAIL_CONFIG table in the schema
 * passed to the constructor. CNF_ID is the key, and each stored property is bound to its own
 * column.
 */
namespace Renlaza.QUAMELIO.Data.Mapper
{
    using Renlaza.QUAMELIO.Entities;
    using Renlaza.Common.Entities;
	using System.Data.Entity.ModelConfiguration;

    /// <summary>
    /// ORM mapper class for MailConfigInfo.<br />
    /// Mapping of object to table QUAMELIO_MAIL_CONFIG in data base.
    /// </summary>
    internal class MailConfigMapper : EntityTypeConfiguration<MailConfigInfo>
    {
        /// <summary>
        /// Constructor of the mapper which assigns the table name.
        /// </summary>
        /// <param name="schema">Name of the database schema.</param>
        public MailConfigMapper(string schema)
        {
            // Column names bound below must match the table exactly, because EF uses them in every
            // query it generates; a renamed column breaks loading and saving of this entity.
            ToTable("QUAMELIO_MAIL_CONFIG", schema);
            HasKey(translator => translator.Id);
            Property(translator => translator.Id).HasColumnName("CNF_ID");
            Property(translator => translator.Name).HasColumnName("CNF_NAME");
            // Only DBPassword reaches CNF_PASS; the Password property is ignored further down, so
            // values set on it are never saved or loaded by EF.
            Property(translator => translator.DBPassword).HasColumnName("CNF_PASS");
            Property(translator => translator.Port).HasColumnName("CNF_PORT");
            Property(translator => translator.ScriptId).HasColumnName("CNF_SCRIPT");
            Property(translator => translator.ServerName).HasColumnName("CNF_SERVER");
            Property(translator => translator.ScriptId).HasColumnName("CNF_SCRIPT");
            // IntProtocol and IntSecurity hold the stored values; Protocol and Security are
            // ignored below, so EF persists only these two.
            Property(translator => translator.IntProtocol).HasColumnName("CNF_TYPE_EMAIL");
            Property(translator => translator.IntSecurity).HasColumnName("CNF_SSL");
            Property(translator => translator.UserName).HasColumnName("CNF_USER");
            Property(translator => translator.Folder).HasColumnName("CNF_FOLDER");
            Property(translator => translator.ScheduleId).HasColumnName("CNF_SCHEDULE_ID");
            Property(translator => translator.DeleteEmails).HasColumnName("CNF_DELETE_MAILS");
            Property(translator => translator.IsActive).HasColumnName("CNF_STATE");
            Property(translator => translator.LastExecution).HasColumnName("LAST_EXECUTION");
            // Ignored properties get no column, and EF neither reads nor writes them; Schedule is
            // not loaded through ScheduleId by this mapping.
            Ignore(translator => translator.Password);
            Ignore(translator => translator.Protocol);
            Ignore(translator => translator.Security);
            Ignore(translator => translator.Schedule);
        }
    }
}
