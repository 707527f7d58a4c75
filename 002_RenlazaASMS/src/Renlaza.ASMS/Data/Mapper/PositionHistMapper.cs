/*
 * Maps PositionHistInfo onto ASMS_POSITIONS in the given schema. Its column list matches the one
 * PositionLastMapper uses for ASMS_POSITIONS_LAST. Here the key keeps EF's default
 * database-generation convention, whereas that mapper switches generation off.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class PositionHistMapper : EntityTypeConfiguration<PositionHistInfo>
    {
        public PositionHistMapper(string schema)
        {
            this.ToTable("ASMS_POSITIONS", schema);
            this.HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.Protocol).HasColumnName("PROTOCOL");
            Property(x => x.ItemId).HasColumnName("ITEM_ID");
            Property(x => x.ItemType).HasColumnName("ITEM_TYPE_ID");
            // The date properties map to SERVERTIME and DEVICETIME, so server and device clocks
            // are stored separately.
            Property(x => x.ServerDate).HasColumnName("SERVERTIME");
            Property(x => x.DeviceDate).HasColumnName("DEVICETIME");
            // IsValid is read from and written to the VALID column.
            Property(x => x.IsValid).HasColumnName("VALID");
            Property(x => x.Latitude).HasColumnName("LATITUDE");
            Property(x => x.Longitude).HasColumnName("LONGITUDE");
            Property(x => x.Altitude).HasColumnName("ALTITUDE");
            Property(x => x.Speed).HasColumnName("SPEED");
            Property(x => x.Course).HasColumnName("COURSE");
            Property(x => x.Address).HasColumnName("ADDRESS");
            Property(x => x.Attributes).HasColumnName("ATTRIBUTES");
            Property(x => x.Accuracy).HasColumnName("ACCURACY");
        }
    }
}
