/*
 * Maps InterfaceOperatorInfo to the ASMS_INTERFACE_OPERATORS table under the given schema, with
 * one row per Id.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class InterfaceOperatorMapper : EntityTypeConfiguration<InterfaceOperatorInfo>
    {
        public InterfaceOperatorMapper(string schema)
        {
            ToTable("ASMS_INTERFACE_OPERATORS", schema);

            // Only Id is the key, so two operators with the same Name and Value are still separate
            // rows.
            HasKey(x => x.Id);

            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.Name).HasColumnName("NAME");
            Property(x => x.Value).HasColumnName("VALUE");
        }
    }
}
