using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;
using Renlaza.Common;

namespace Renlaza.ASMS.Data.Mapper
{
    using System.Data.Entity.Core.Mapping;

    /// <summary>
    /// Clase que nos permite mapear los clases entidad de ContractProjectInfo con la base de datos 
    /// </summary>
    internal class ContractProjectMapper : EntityTypeConfiguration<ContractProjectInfo>
    {
        /// <summary>
        /// Constructor por defecto del mapper de ContractProject para mapear con la tabla
        /// </summary>
        /// <param name="schema">Esquema en el que se ejecuta</param>
        public ContractProjectMapper(string schema)
        {
            // The schema is supplied by the caller, and the table name stays fixed.
            this.ToTable("ASMS_PROJECT_CONTRACT", schema);
            // The key is the contract and project pair, so each project is linked to a given
            // contract at most once.
            this.HasKey(x => new { x.ContractId, x.ProjectId });
            this.Property(x => x.ContractId).HasColumnName("CONT_CONTRACTID");
            this.Property(x => x.ProjectId).HasColumnName("CONT_PROJECTID");
        }
    }
}
