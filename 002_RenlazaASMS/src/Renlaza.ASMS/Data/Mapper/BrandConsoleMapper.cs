/*
 * Maps BrandConsoleInfo onto ASMS_BRAND_CONSOLE in the given schema. Only the DB-suffixed
 * properties are stored as columns. Their counterparts without the suffix are excluded from the
 * model, so EF neither reads nor writes them.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;


namespace Renlaza.ASMS.Data.Mapper
{
    class BrandConsoleMapper : EntityTypeConfiguration<BrandConsoleInfo>
    {
        public BrandConsoleMapper(string schema)
        {
            ToTable("ASMS_BRAND_CONSOLE", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            // The ConsoleType property is stored in the CONSOLE_ID column, not a type-named
            // column.
            Property(x => x.ConsoleType).HasColumnName("CONSOLE_ID");
            Property(x => x.BrandId).HasColumnName("BRAND_ID");
            Property(x => x.ColorsDB).HasColumnName("COLORS");
            Property(x => x.ImagesDB).HasColumnName("IMAGES");
            Property(x => x.CaruselDB).HasColumnName("CARRUSEL_IMAGES");
            Property(x => x.isBuiltin).HasColumnName("IS_BULITIN");
            Property(x => x.File).HasColumnName("CSS_FILE");
            Property(x => x.Html).HasColumnName("HTML");
            Property(x => x.Path).HasColumnName("PATH");
            Property(x => x.TextsDB).HasColumnName("TEXTS");
            Property(x => x.FontsDB).HasColumnName("FONTS");
            // Without these exclusions EF would try to map these properties to columns that this
            // table does not declare.
            Ignore(x => x.Colors);
            Ignore(x => x.Images);
            Ignore(x => x.Carusel);
            Ignore(x => x.Texts);
            Ignore(x => x.Fonts);
        }
    }
}
