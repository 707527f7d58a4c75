/*
 * Configures how Entity Framework maps TimeInfo to the ASMS_TIMES table in the schema supplied by
 * the caller, naming a column for each stored property and leaving the rest out of the model.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapper para la entidad <see cref="TimeInfo"/>
    /// </summary>
    internal class TimeMapper : EntityTypeConfiguration<TimeInfo>
    {
        public TimeMapper(string schema)
        {
            ToTable("ASMS_TIMES", schema);

            // Id alone is the key, so every row needs a distinct Id.
            HasKey(x => x.Id);

            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.Name).HasColumnName("NAME");
            // Some property names differ from their columns (StartStatusId to START_STATE_ID,
            // ContractType to TYPE_AGREE), so raw SQL must use the column names.
            Property(x => x.StartStatusId).HasColumnName("START_STATE_ID");
            Property(x => x.EndStatusId).HasColumnName("END_STATE_ID");
            Property(x => x.ModelId).HasColumnName("MODEL_ID");
            Property(x => x.ContractType).HasColumnName("TYPE_AGREE");
            Property(x => x.BuiltinId).HasColumnName("BUILTIN_ID");
            Property(x => x.Target).HasColumnName("TARGET");
            Property(x => x.Compliance).HasColumnName("COMPLIANCE");
            Property(x => x.Priority).HasColumnName("PRIORITY");

            // Ignored properties have no column: EF never writes them on save and leaves them at
            // their defaults when it loads a row.
            Ignore(x => x.StartStatusName);
            Ignore(x => x.EndStatusName);
            Ignore(x => x.AgreeName);
            Ignore(x => x.IsEditable);
            Ignore(x => x.IsBuiltin);
            Ignore(x => x.Priorities);
        }
    }
}
