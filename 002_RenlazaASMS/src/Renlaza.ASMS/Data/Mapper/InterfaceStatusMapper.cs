/*
 * Maps InterfaceStatusInfo to the ASMS_INTERFACE_STATUS table, where each row holds visibility,
 * editability and mandatory flags for one interface in one status and console.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class InterfaceStatusMapper : EntityTypeConfiguration<InterfaceStatusInfo>
    {
        public InterfaceStatusMapper(string schema)
        {
            ToTable("ASMS_INTERFACE_STATUS", schema);

            // One row per status, interface and console, so the same interface can behave
            // differently on each console.
            HasKey(x => new { x.StatusId, x.InterfaceId, x.ConsoleType });

            Property(x => x.InterfaceId).HasColumnName("INTERFACE_ID");
            Property(x => x.StatusId).HasColumnName("STATUS_ID");
            Property(x => x.ConsoleType).HasColumnName("CONSOLE_ID");
            Property(x => x.Visible).HasColumnName("VISIBLE");
            // The property Enable reads and writes the EDITABLE column.
            Property(x => x.Enable).HasColumnName("EDITABLE");
            Property(x => x.Mandatory).HasColumnName("MANDATORY");

            // These four properties are ignored, so they have no columns and Entity Framework
            // never loads or saves them.
            Ignore(x => x.StatusName);
            Ignore(x => x.InterfaceName);
            Ignore(x => x.StringStatusColor);
            Ignore(x => x.StatusColor);
        }
    }
}
