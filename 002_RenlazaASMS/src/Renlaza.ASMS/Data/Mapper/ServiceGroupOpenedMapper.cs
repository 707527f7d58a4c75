using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Service group mapper
    /// </summary>
    class ServiceGroupOpenedMapper : EntityTypeConfiguration<ServiceGroupOpenedInfo>
    {
        /// <summary>
        /// Build an instance of <see cref="ServiceGroupOpenedMapper"/>
        /// </summary>
        /// <param name="schema">Database schema</param>
        public ServiceGroupOpenedMapper(string schema)
        {
            #region Mapper

            // Rows are identified by group, service and profile together. EF tracks one entity per
            // such triple, so rows repeating a triple cannot be told apart.
            this.ToTable("QUAMELIO_SERVICE_GROUP", schema);

            // Key
            HasKey(x => new { x.GroupId, x.ServiceId, x.ProfileId });

            // Columns
            this.Property(x => x.GroupId).HasColumnName("GRP_ID");
            this.Property(x => x.ServiceId).HasColumnName("FL_INT_SERVICE_ID");
            this.Property(x => x.ProfileId).HasColumnName("PROFILE_ID");

            #endregion
        }
    }
}
