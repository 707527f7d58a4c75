using System.Data.Entity;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASS.Data.Mapper;
using Renlaza.ASS.Entities;

namespace Renlaza.ASS.Data.Context
{
    /// <summary>
    /// Contexto de la aplicación <see cref="BaseContext"/>
    /// </summary>
    public class ASSContext : BaseContext
    {
        /// <summary>
        /// Entidades de Articles
        /// </summary>
        public DbSet<ArticleOpenedInfo> ArticlesOpened { get; set; }
        public DbSet<ArticleDWInfo> ArticlesDW { get; set; }
        public DbSet<ArticleDWLastInfo> ArticlesDWLast { get; set; }

        /// <summary>
        /// Entidades de historico
        /// </summary>
        public DbSet<ArticleSelfOpenedInfo> ArticleOpenedSelfs { get; set; }
        public DbSet<ArticleSelfClosedInfo> ArticleClosedSelfs { get; set; }
        public DbSet<ArticleSelfDWInfo> ArticleDWSelfs { get; set; }
        public DbSet<HitInfo> Hits { get; set; }
        public DbSet<KeywordInfo> Keywords { get; set; }
        public DbSet<RatingInfo> Ratings { get; set; }

        /// <summary>
        /// Entidad de Resultados
        /// </summary>
        public DbSet<ResultsInfo> Results { get; set; }

        /// <summary>
        /// Entidad de favoritos
        /// </summary>
        public DbSet<FavoriteInfo> Favorites { get; set; }

        static ASSContext()
        {

            // Passing null turns off the Entity Framework initializer, so this context never
            // creates, migrates or checks the database; the tables must already exist. A static
            // constructor runs once, before the first ASSContext is used.
            Database.SetInitializer<ASSContext>(null);

        }

    
        /// <summary>
        /// Constructor del contexto
        /// </summary>
        public ASSContext()
        {
        }

        /// <summary>
        /// Mapiar cada una de las entidades de DB.
        /// </summary>
        /// <param name="modelBuilder"></param>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            //Invocar metodo base
            base.OnModelCreating(modelBuilder);

            //Mapear entidad de articulos
            modelBuilder.Configurations.Add(new ArticleOpenedMapper(schema));
            // Every mapper gets the same schema value. A DbSet added above needs its mapper
            // registered here too, or Entity Framework maps it only by convention.
            modelBuilder.Configurations.Add(new ArticleDWMapper(schema));
            modelBuilder.Configurations.Add(new ArticleDWLastMapper(schema));

            // The history, hit, keyword, rating, result and favorite mappers follow the same
            // pattern. Registration order does not matter here, as each adds a separate
            // configuration.
            modelBuilder.Configurations.Add(new ArticleSelfOpenedMapper(schema));
            modelBuilder.Configurations.Add(new ArticleSelfClosedMapper(schema));
            modelBuilder.Configurations.Add(new ArticleSelfDWMapper(schema));
            modelBuilder.Configurations.Add(new HitMapper(schema));
            modelBuilder.Configurations.Add(new KeywordMapper(schema));
            modelBuilder.Configurations.Add(new RatingMapper(schema));
            modelBuilder.Configurations.Add(new ResultsMapper(schema));
            modelBuilder.Configurations.Add(new FavoriteMapper(schema));
        }
    }
}
