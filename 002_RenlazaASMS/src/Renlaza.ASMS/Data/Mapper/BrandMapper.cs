using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapeo de entidad que representa a una Marca
    /// </summary>
    internal class BrandMapper : EntityTypeConfiguration<BrandInfo>
    {
        /// <summary>
        /// Constructor de clase
        /// </summary>
        public BrandMapper(string schema)
        {
            // The table is qualified by the schema passed in, so one mapper serves whichever
            // schema the context is built for.
            this.ToTable("ASMS_BRAND", schema);//Tabla de base de datos

            //Mapeo de propiedades con campo de base de datos
            this.HasKey(x => x.Id);
            this.Property(x => x.Id).HasColumnName("ID");
            this.Property(x => x.Name).HasColumnName("NAME");
            this.Property(x => x.Description).HasColumnName("DESCRIPTION");
            this.Property(x => x.isDefault).HasColumnName("IS_DEFAULT");
        }
    }
}
