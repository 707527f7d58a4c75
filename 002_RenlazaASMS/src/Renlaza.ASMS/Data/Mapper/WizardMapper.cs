using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapeo de entidad que representa a un Wizard
    /// </summary>
    internal class WizardMapper : EntityTypeConfiguration<WizardInfo>
    {
        /// <summary>
        /// Constructor de clase
        /// </summary>
        public WizardMapper(string schema)
        {
            this.ToTable("ASMS_WIZARD", schema);//Tabla de base de datos

            //Mapeo de propiedades con campo de base de datos
            this.HasKey(x => x.Id);
            this.Property(x => x.Id).HasColumnName("ID");
            this.Property(x => x.Name).HasColumnName("NAME");
            this.Property(x => x.Description).HasColumnName("DESCRIPTION");
            // IS_ACTIVE flags the wizard itself. WizardUser has its own IS_ACTIVE column.
            this.Property(x => x.isActive).HasColumnName("IS_ACTIVE");

            //Propiedades no presentes en BD
            this.Ignore(x => x.TourId);
            // Like TourId above, these are ignored: queries leave them at their default values,
            // and anything assigned to them is not saved.
            this.Ignore(x => x.StartDate);
            this.Ignore(x => x.EndDate);
        }
    }
}
