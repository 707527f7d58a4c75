/*
 * Entity Framework context for banners, brands, brand consoles and news. Its model is built by
 * registering one mapper per entity, each given the inherited schema value, so every table
 * resolves inside that schema.
 */
using System.Data.Entity;
using Renlaza.ASMS.Data.Mapper;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Context
{
    public class ASMSContext : BaseContext
    {
        public DbSet<BannerInfo> Banners { get; set; }
        public DbSet<BrandInfo> Brands { get; set; }
        public DbSet<BrandConsoleInfo> BrandConsoles { get; set; }
        public DbSet<NewsInfo> News { get; set; }

        static ASMSContext()
        {
            // Clearing the initializer for the BaseContext type means EF runs no create, drop or
            // migrate step for it, so the existing database must already match the mappings.
            Database.SetInitializer<BaseContext>(null);
        }

        public ASMSContext()
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            modelBuilder.Configurations.Add(new BannerMapper(schema));
            modelBuilder.Configurations.Add(new BrandMapper(schema));
            modelBuilder.Configurations.Add(new BrandConsoleMapper(schema));
            modelBuilder.Configurations.Add(new NewsMapper(schema));
        }
    }
}
