using System.Data.Entity.ModelConfiguration;
using Renlaza.CMDB.Entities;

namespace Renlaza.CMDB.Data.Mapper
{
    /// <summary>
    /// Representa el mapeo de una table de CMDB_BASELINE hacia el repositorio.
    /// </summary>
    class BaseLineMapper : EntityTypeConfiguration<BaseLineInfo>
    {
        /// <summary>
        /// Crea una mapeo de una tabla en la base de datos de BaseLine
        /// </summary>
        /// <param name="schema">valores del esquema de la base de datos</param>
        public BaseLineMapper(string schema)
        {
            // As in the other mappers, the table is looked up in the schema passed in, not a fixed
            // one.
            this.ToTable("CMDB_BASELINE", schema);
            this.HasKey(x => x.Id);

            this.Property(x => x.Id)
                .HasColumnName("CIBL_ID");
            this.Property(x => x.UserId)
                .HasColumnName("CIBL_USERID");
            this.Property(x => x.CreateDate)
                .HasColumnName("CIBL_CREATED");
            this.Property(x => x.Description)
                .HasColumnName("CIBL_DESCRIPTION");
            // UserName has no column in CMDB_BASELINE. It is excluded so EF does not expect one,
            // and queries on this table leave it unfilled.
            this.Ignore(x => x.UserName);
        }
    }
}
