/*
 * Maps FileInfo rows, including content, size and audit fields, onto ASMS_FILE in the given
 * schema. Data is kept out of the model.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class FileMapper : EntityTypeConfiguration<FileInfo>
    {
        public FileMapper(string schema)
        {
            ToTable("ASMS_FILE", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.Name).HasColumnName("NAME");
            // Size is read from and written to FILE_SIZE.
            Property(x => x.Size).HasColumnName("FILE_SIZE");
            Property(x => x.Type).HasColumnName("TYPE");
            Property(x => x.Content).HasColumnName("FILE_CONTENT");
            Property(x => x.CreatedDate).HasColumnName("CREATED_DATE");
            Property(x => x.ModifiedDate).HasColumnName("MODIFIED_DATE");
            Property(x => x.CreatedBy).HasColumnName("CREATED_BY");
            Property(x => x.ModifiedBy).HasColumnName("MODIFIED_BY");
            // Data is never loaded or saved by EF; only Content reaches the FILE_CONTENT column.
            Ignore(x => x.Data);
        }
    }
}
