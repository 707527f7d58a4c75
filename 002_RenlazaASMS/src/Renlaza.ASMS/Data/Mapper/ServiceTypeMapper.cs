using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapea la entidad <see cref="ServiceTypeInfo"/> (tipos de los servicios) con la tabla QUAMELIO_SERVICE_TYPE.
    /// </summary>
    internal class ServiceTypeMapper : EntityTypeConfiguration<ServiceTypeInfo>
    {
        /// <summary>
        /// Constructor del mapper de ServiceTypeInfo.
        /// </summary>
        /// <param name="schema">Esquema de la base de datos.</param>
        public ServiceTypeMapper(string schema)
        {
            ToTable("QUAMELIO_SERVICE_TYPE", schema);

            HasKey(x => new { x.ServiceId, x.Type });
            Property(x => x.ServiceId).HasColumnName("SETY_SERVICE_ID");
            Property(x => x.Type).HasColumnName("SETY_TYPE_REC_ID");
            Property(x => x.CategoryId).HasColumnName("SETY_CATEGORY_ID");
            Property(x => x.ModelId).HasColumnName("SETY_MODEL_ID");
            Property(x => x.CostModelId).HasColumnName("COST_MODEL_ID");
        }
    }
}
