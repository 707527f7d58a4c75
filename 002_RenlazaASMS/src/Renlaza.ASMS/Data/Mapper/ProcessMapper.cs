/*
 * Maps process entities to ASMS_BPROCESS in the given schema, keyed by Id, with the name,
 * description and model stored in columns of the same names.
 */
using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Clase ProcessMapper.
    /// </summary>
    internal class ProcessMapper : EntityTypeConfiguration<ProcessInfo>
    {
        /// <summary>
        /// Constructor ProcessMapper.
        /// </summary>
        /// <param name="schema">Esquema de base de datos a usar.</param>
        public ProcessMapper(string schema)
        {
            // The schema argument qualifies ASMS_BPROCESS, so the same mapper can serve any schema
            // it is given.
            ToTable("ASMS_BPROCESS", schema);
            // Id
            HasKey(process => process.Id);
            Property(process => process.Id)
                .HasColumnName("ID");
            Property(process => process.Name)
                .HasColumnName("NAME");
            Property(process => process.Description)
                .HasColumnName("DESCRIPTION");
            Property(process => process.Model)
                .HasColumnName("MODEL");
        }
    }
}
