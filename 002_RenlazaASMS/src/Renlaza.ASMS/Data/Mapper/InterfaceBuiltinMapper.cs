/*
 * Maps InterfaceBuiltinInfo to ASMS_INTERFACE_BUILTIN in the given schema, keyed on ID; Resource
 * is stored in RESOURCE_NAME and FieldType in FIELD_TYPE_ID.
 */
using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class InterfaceBuiltinMapper : EntityTypeConfiguration<InterfaceBuiltinInfo>
    {
        public InterfaceBuiltinMapper(string schema)
        {
            ToTable("ASMS_INTERFACE_BUILTIN", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.Resource).HasColumnName("RESOURCE_NAME");
            Property(x => x.Member).HasColumnName("MEMBER");
            Property(x => x.SelectMember).HasColumnName("SELECT_MEMBER");
            Property(x => x.FieldType).HasColumnName("FIELD_TYPE_ID");
            Property(x => x.ClassName).HasColumnName("CLASS_NAME");
            // Type has no column, so it is never saved and stays at its default on load.
            Ignore(x => x.Type);
        }
    }
}
