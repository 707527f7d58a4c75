/*
 * Maps FieldStatusInfo to ASMS_FIELDS_STATUS in the given schema. A row is identified by its
 * status, field and console type together, so one field holds separate visible, editable and
 * mandatory flags for each such pair.
 */
using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class FieldStatusMapper : EntityTypeConfiguration<FieldStatusInfo>
    {
        public FieldStatusMapper(string schema)
        {
            ToTable("ASMS_FIELDS_STATUS", schema);
            HasKey(x => new { x.StatusId, x.FieldId, x.ConsoleType });
            Property(x => x.FieldId).HasColumnName("FIELD_ID");
            Property(x => x.StatusId).HasColumnName("STATUS_ID");
            Property(x => x.ConsoleType).HasColumnName("CONSOLE_ID");
            Property(x => x.Visible).HasColumnName("VISIBLE");
            // The Enable property is stored in the EDITABLE column.
            Property(x => x.Enable).HasColumnName("EDITABLE");
            Property(x => x.Mandatory).HasColumnName("MANDATORY");                              
                       
            // These name and colour properties are not persisted, so queries on this table leave
            // them unset.
            Ignore(x => x.StatusName);
            Ignore(x => x.FieldName);
            Ignore(x => x.StringStatusColor);
            Ignore(x => x.StatusColor);
        }
    }
}
