/*
 * Maps FieldValueInfo to ASMS_FIELDS_VALUES in the given schema, keyed on ID; every property is
 * persisted under the column name set here.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class FieldValueMapper : EntityTypeConfiguration<FieldValueInfo>
    {
        public FieldValueMapper(string schema)
        {
            ToTable("ASMS_FIELDS_VALUES", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID"); 
            Property(x => x.FieldId).HasColumnName("FIELD_ID");
            Property(x => x.Value).HasColumnName("VALUE");
            Property(x => x.ParentId).HasColumnName("PARENT_ID");
        }
    }
}
