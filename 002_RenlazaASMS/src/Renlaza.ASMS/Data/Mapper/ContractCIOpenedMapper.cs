using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;
using Renlaza.Common;

namespace Renlaza.ASMS.Data.Mapper
{
    using System.Data.Entity.Core.Mapping;

    /// <summary>
    /// Clase que nos permite mapear los clases entidad de ContractCIInfo con la base de datos 
    /// </summary>
    internal class ContractCIOpenedMapper : EntityTypeConfiguration<ContractCIOpenedInfo>
    {
        /// <summary>
        /// Constructor por defecto del mapper de ContractCI para mapear con la tabla
        /// </summary>
        /// <param name="schema">Esquema en el que se ejecuta</param>
        public ContractCIOpenedMapper(string schema)
        {
            // This is the counterpart of ContractCIClosedMapper. It has identical columns but
            // reads CMDB_CI_CONTRACT.
            this.ToTable("CMDB_CI_CONTRACT", schema);
            // There is one row per contract and CI pair. The same pair added twice counts as one
            // entity.
            this.HasKey(x => new { x.ContractId, x.CIId });
            this.Property(x => x.ContractId).HasColumnName("FL_INT_COUNTABLESUPPORT_ID");
            this.Property(x => x.CIId).HasColumnName("FL_INT_CI_ID");           
        }
    }
}
