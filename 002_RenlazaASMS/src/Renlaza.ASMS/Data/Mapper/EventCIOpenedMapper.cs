using System.Data.Entity.ModelConfiguration;

using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Delegado que mapea los datos de la interfaz IRelation y la implementación EventCIOpenedInfo
    /// con la tabla QUAMELIO_EVENT_CI
    /// </summary>
    internal class EventCIOpenedMapper : EntityTypeConfiguration<EventCIOpenedInfo>
    {
        /// <summary>
        /// Inicializa una instancia de <see cref="EventCIOpenedMapper"/>
        /// </summary>
        /// <param name="schema">Nombre del esquema de Base de datos</param>
        public EventCIOpenedMapper(string schema)
        {
            // This uses the same column layout as the closed mapper, but reads and writes
            // QUAMELIO_EVENT_CI.
            this.ToTable("QUAMELIO_EVENT_CI", schema);

            // Each event and CI pair has one row, and the cause is not part of the key.
            this.HasKey(x => new { x.ParentId, x.ChildId });

            this.Property(x => x.ParentId).HasColumnName("EVE_ID");
            this.Property(x => x.ChildId).HasColumnName("CI_ID");
            this.Property(x => x.TypeId).HasColumnName("CAUSE_ID");
            this.Property(x => x.UserId).HasColumnName("MODIFER_ID");
            this.Property(x => x.Created).HasColumnName("CREATED");
        }
    }
}
