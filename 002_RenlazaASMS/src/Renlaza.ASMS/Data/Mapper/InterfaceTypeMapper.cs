/*
 * Configures two link tables under the given schema: ASMS_INTERFACE_TYPE ties an interface and
 * item type to an interface type, and ASMS_INTERFACE_TYPE_OPERATORS ties operators to field types.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class InterfaceTypeMapper : EntityTypeConfiguration<InterfaceTypeInfo>
    {
        public InterfaceTypeMapper(string schema)
        {
            ToTable("ASMS_INTERFACE_TYPE", schema);

            // At most one InterfaceType is stored for each interface and item type pair.
            HasKey(x => new { x.InterfaceId, x.Type});

            Property(x => x.InterfaceId).HasColumnName("INTERFACE_ID");
            Property(x => x.Type).HasColumnName("ITEM_TYPE_ID");
            Property(x => x.InterfaceType).HasColumnName("INTERFACE_TYPE");
        }
    }
    /// <summary>
    /// This class maps operator and field-type pairs, each allowed once, with no other columns.
    /// </summary>
    internal class InterfaceTypeOperatorMapper: EntityTypeConfiguration<InterfaceTypeOperatorInfo>
    {
        public InterfaceTypeOperatorMapper(string schema)
        {
            ToTable("ASMS_INTERFACE_TYPE_OPERATORS", schema);

            HasKey(x => new { x.OperatorId, x.Type });

            Property(x => x.OperatorId).HasColumnName("OPERATOR_ID");
            // Here Type maps to FIELD_TYPE_ID, while the other mappers use ITEM_TYPE_ID for their
            // Type properties.
            Property(x => x.Type).HasColumnName("FIELD_TYPE_ID");
        }
    }
}
