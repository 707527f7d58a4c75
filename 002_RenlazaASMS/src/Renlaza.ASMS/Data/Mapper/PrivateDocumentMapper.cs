/*
 * Maps the private document entity to ASMS_PRIVATE_DOCUMENT in the caller's schema.
 */
using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class PrivateDocumentMapper : EntityTypeConfiguration<PrivateDocumentInfo>
    {
        public PrivateDocumentMapper(string schema)
        {
            ToTable("ASMS_PRIVATE_DOCUMENT", schema);

            HasKey(x => x.Id);
            // With generation turned off, EF inserts the Id set in code, so it must be filled and
            // unique before saving.
            Property(x => x.Id).HasColumnName("ID").HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.None);
        }
    }
}
