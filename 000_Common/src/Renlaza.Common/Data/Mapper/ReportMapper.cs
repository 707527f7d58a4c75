using System.Data.Entity.ModelConfiguration;
using Renlaza.Common.Entities;

namespace Renlaza.Common.Data.Mapper
{
    /// <summary>
    /// Mapper para la entidad <see cref="ReportInfo"/>
    /// </summary>
    public class ReportMapper : EntityTypeConfiguration<ReportInfo>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="ReportMapper"/>.
        /// </summary>
        /// <param name="schema">Esquema</param>
        public ReportMapper(string schema)
        {
            ToTable("AFW_REPORTS", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("REPO_ID");
            Property(x => x.Name).HasColumnName("REPO_NAME");
            Property(x => x.Description).HasColumnName("REPO_DESCRIPTION");
            Property(x => x.Report).HasColumnName("REPO_REPORT");
            Property(x => x.FolderId).HasColumnName("REPO_FOLDER_ID");
            Property(x => x.Order).HasColumnName("REPO_ORDER");
        }
    }
}
