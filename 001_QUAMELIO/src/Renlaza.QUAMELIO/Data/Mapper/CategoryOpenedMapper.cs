/*
 * Maps the opened-category entity to table QUAMELIO_CATEGORY in the caller's schema, using the
 * same column names as the closed-category mapper, so both tables hold rows of the same shape.
 */
namespace Renlaza.QUAMELIO.Data.Mapper
{
    using System.Data.Entity.ModelConfiguration;

    using Renlaza.QUAMELIO.Entities;

    /// <summary>
    /// Representa el mapeo de una categoria abierta.
    /// </summary>
    internal class CategoryOpenedMapper : EntityTypeConfiguration<CategoryOpenedInfo>
    {
        /// <summary>
        /// Inicializa pla clase <see cref="CategoryOpenedMapper"/>
        /// </summary>
        /// <param name="schema">Esquema</param>
        public CategoryOpenedMapper(string schema)
        {
            this.ToTable("QUAMELIO_CATEGORY", schema);
            this.HasKey(x => x.Id);

            // No generation option is set here, so whether Entity Framework expects the database
            // to produce CTG_INDEX on insert follows its conventions for the Id's type.
            this.Property(x => x.Id).HasColumnName("CTG_INDEX");
            this.Property(x => x.Name).HasColumnName("CTG_CAPTION");
            this.Property(x => x.ImageIndex).HasColumnName("CTG_IMAGEINDEX");
            this.Property(x => x.ParentId).HasColumnName("CTG_PARENT");
            this.Property(x => x.StatusId).HasColumnName("FL_INT_STATUS_ID");
            this.Property(x => x.Hierarchy).HasColumnName("FL_STR_HIERARCHY");
            this.Property(x => x.ServiceId).HasColumnName("CTG_SERVICE_ID");
        }
    }
}
