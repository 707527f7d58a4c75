using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;
using Renlaza.Common;

namespace Renlaza.ASMS.Data.Mapper
{
    using System.Data.Entity.Core.Mapping;

    /// <summary>
    /// Clase que nos permite mapear los clases entidad de ContractSlaInfo con la base de datos 
    /// </summary>
    internal class ContractSlaClosedMapper : EntityTypeConfiguration<ContractSlaClosedInfo>
    {
        /// <summary>
        /// Constructor por defecto del mapper de ContractSla para mapear con la tabla
        /// </summary>
        /// <param name="schema">Esquema en el que se ejecuta</param>
        public ContractSlaClosedMapper(string schema)
        {
            // This uses the same columns as ContractSlaOpenedMapper. Only the table name marks
            // these links as closed.
            this.ToTable("QUAMELIO_SLA_CONTRACT_CLOSED", schema);
            // The composite key allows one row per contract and SLA pair.
            this.HasKey(x => new { x.ContractId, x.SlaId });
            this.Property(x => x.ContractId).HasColumnName("SLCO_CONTRACT_ID");
            this.Property(x => x.SlaId).HasColumnName("SLCO_SLA_ID");
        }
    }
}
