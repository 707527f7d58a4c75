using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Data access for mapper the status transition
    /// </summary>
    internal class StatusTransitionMapper : EntityTypeConfiguration<StatusTransitionInfo>
    {
        /// <summary>
        /// Build an instance of <see cref="StatusTransitionMapper"/>
        /// </summary>
        /// <param name="schema">Database schema</param>
        public StatusTransitionMapper(string schema)
        {
            // Each transition row is keyed on Id; CodIni and CodFin are plain values here, with no
            // relationship to a status configured.
            this.ToTable("ASMS_STATUS_TRANSITION", schema);
            this.HasKey(x => x.Id);

            this.Property(x => x.Id).HasColumnName("STTR_ID");
            this.Property(x => x.ProjectId).HasColumnName("STTR_PROJECT");
            this.Property(x => x.ModelId).HasColumnName("STTR_MODEL_ID");
            // Type is stored in the category column.
            this.Property(x => x.Type).HasColumnName("STTR_CATEGORY");
            this.Property(x => x.CodIni).HasColumnName("STTR_CODE_INI");
            this.Property(x => x.CodFin).HasColumnName("STTR_CODE_FIN");
        }
    }
}
