namespace Renlaza.QUAMELIO.Data.Mapper
{
    using Renlaza.QUAMELIO.Entities;
    using System.Data.Entity.ModelConfiguration;
    
    /// <summary>
    /// Clase encargada de mapear los objetos EventSelfClosedInfo a la entidad QUAMELIO_EVENT_RELATED_CLOSED
    /// </summary>
    internal class EventSelfClosedMapper : EntityTypeConfiguration<EventSelfClosedInfo>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="EventSelfClosedMapper"/>.
        /// </summary>
        /// <param name="schema">Esquema de la base de datos.</param>
        public EventSelfClosedMapper(string schema)
        {
            this.ToTable("QUAMELIO_EVENT_RELATED_CLOSED", schema);
            // This is a composite key with one row per parent, child and cause. The same pair may
            // appear again under a different cause, but repeating all three is a duplicate key.
            this.HasKey(x => new { x.ParentId, x.ChildId, x.TypeId });

            this.Property(x => x.ParentId).HasColumnName("EVE_FATHER_ID");
            this.Property(x => x.ChildId).HasColumnName("EVE_CHILD_ID");
            this.Property(x => x.TypeId).HasColumnName("EVE_CAUSE");
            this.Property(x => x.UserId).HasColumnName("EVE_AUTHOR");
            this.Property(x => x.Created).HasColumnName("EVE_DATE");
        }
    }
}
