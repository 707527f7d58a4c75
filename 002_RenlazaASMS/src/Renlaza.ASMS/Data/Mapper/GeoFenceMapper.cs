/*
 * Maps GeoFenceInfo onto ASMS_GEOFENCE in the given schema, keyed by Id, with name, description
 * and geometry columns.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class GeoFenceMapper : EntityTypeConfiguration<GeoFenceInfo>
    {
        public GeoFenceMapper(string schema)
        {
            ToTable("ASMS_GEOFENCE", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.Name).HasColumnName("NAME");
            Property(x => x.Description).HasColumnName("DESCRIPTION");
            Property(x => x.Geometry).HasColumnName("GEOMETRY");
        }
    }
}
