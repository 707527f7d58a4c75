namespace Renlaza.CMDB.Data.Mapper
{
    using Renlaza.CMDB.Entities;
    using System.Data.Entity.ModelConfiguration;

    /// <summary>
    /// Configuración de la entidad UserCIHistoryInfo para EntityFramework
    /// </summary>
    internal class UserCIHistoryMapper : EntityTypeConfiguration<UserCIHistoryInfo>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase UserCIHistoryMapper
        /// </summary>
        /// <param name="schema">Esquema a la cual pertenece la entidad</param>
        public UserCIHistoryMapper(string schema)
        {
            this.ToTable("CMDB_CI_USER_HIST", schema);
            // One row per baseline, user and CI; the same user and CI may repeat only under
            // another baseline.
            this.HasKey(x => new { x.BaseLineId, x.UserId, x.CiId });

            this.Property(x => x.BaseLineId).HasColumnName("FL_INT_BL_ID");
            this.Property(x => x.UserId).HasColumnName("FL_INT_USER_ID");
            this.Property(x => x.CiId).HasColumnName("FL_INT_CI_ID");
        }
    }
}
