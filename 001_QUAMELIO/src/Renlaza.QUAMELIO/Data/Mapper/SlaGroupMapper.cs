using System.Data.Entity.ModelConfiguration;
using Renlaza.QUAMELIO.Entities;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    /// <summary>
    ///		Mapea la abstraccion a EntityFramework para las operaciones al contexto de datos sobre la tabla.
    /// </summary>    
    internal class SlaGroupMapper : EntityTypeConfiguration<SlaGroupInfo>
    {       
        public SlaGroupMapper(string schema)
        {
            // The key is (ServiceId, GroupId, Type), and SlaId sits outside it. A group can
            // therefore appear once per service for each type. GroupId is stored in GROU_ID.
            ToTable("QUAMELIO_SLA_GROUP", schema);

            // Llaves primarias.
            HasKey(x => new { x.ServiceId, x.GroupId, x.Type });

            // Mapeos.
            Property(x => x.SlaId).HasColumnName("SLA_ID");
            Property(x => x.GroupId).HasColumnName("GROU_ID");
            Property(x => x.ServiceId).HasColumnName("SER_ID");
            Property(x => x.Type).HasColumnName("TYPE_ID");
        }
    }
}
