namespace Renlaza.ASMS.Data.Mapper
{
    using Renlaza.ASMS.Entities;
    using Renlaza.Common.Entities;
    using System.Data.Entity.ModelConfiguration;


    /// <summary>
    /// Data access for mapper the status reason
    /// </summary>
    internal class StatusReasonMapper: EntityTypeConfiguration<StatusReasonInfo>
    {
        #region Constructors

        /// <summary>
        /// Build an instance of <see cref="StatusReasonMapper"/>
        /// </summary>
        public StatusReasonMapper(string schema)
        {
            // Id alone is the key; the transition link is a plain column and no relationship is
            // configured here.
            this.ToTable("ASMS_STATUS_REASON", schema);
            this.HasKey(x => x.Id);

            this.Property(x => x.Id).HasColumnName("REAS_ID");
            // Name is read from and saved to the description column.
            this.Property(x => x.Name).HasColumnName("REAS_DESCRIPTION");
            this.Property(x => x.TransitionId).HasColumnName("REAS_TRANSITION_ID");
        }

        #endregion
    }
}
