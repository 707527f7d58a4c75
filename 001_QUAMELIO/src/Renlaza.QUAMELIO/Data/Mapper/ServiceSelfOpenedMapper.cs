using System.Data.Entity.ModelConfiguration;
using Renlaza.QUAMELIO.Entities;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    /// <summary>
    ///		Mapea la abstraccion a EntityFramework para las operaciones al contexto de datos sobre la tabla
    /// </summary>    
    internal class ServiceSelfOpenedMapper : EntityTypeConfiguration<ServiceSelfOpenedInfo>
    {        
        public ServiceSelfOpenedMapper(string schema)
        {
            // The key is the pair (ParentId, ChildId), so two services can be linked only once. A
            // second relation type for the same pair would clash with the existing row.
            ToTable("QUAMELIO_SERVICE_SELF", schema);

            // Llaves primarias.
            HasKey(x => new { x.ParentId, x.ChildId });

            // Mapeos.
            Property(x => x.ParentId).HasColumnName("PARENT_ID");
            Property(x => x.ChildId).HasColumnName("CHILD_ID");
            Property(x => x.TypeId).HasColumnName("RELATION_TYPE_ID");
            // UserId is stored in AUTHOR_ID.
            Property(x => x.UserId).HasColumnName("AUTHOR_ID");
            Property(x => x.Created).HasColumnName("CREATED_DATE");
        }
    }
}
