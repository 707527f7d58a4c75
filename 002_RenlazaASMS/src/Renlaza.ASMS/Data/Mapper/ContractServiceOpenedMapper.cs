using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;
using Renlaza.Common;

namespace Renlaza.ASMS.Data.Mapper
{
    using System.Data.Entity.Core.Mapping;

    /// <summary>
    /// Clase que nos permite mapear los clases entidad de ContractServiceInfo con la base de datos 
    /// </summary>
    internal class ContractServiceOpenedMapper : EntityTypeConfiguration<ContractServiceOpenedInfo>
    {
        /// <summary>
        /// Constructor por defecto del mapper de ContractService para mapear con la tabla
        /// </summary>
        /// <param name="schema">Esquema en el que se ejecuta</param>
        public ContractServiceOpenedMapper(string schema)
        {
            // This is the counterpart of ContractServiceClosedMapper. It has identical columns but
            // reads QUAMELIO_SERVICE_CONTRACT.
            this.ToTable("QUAMELIO_SERVICE_CONTRACT", schema);
            // The composite key means a contract and service pair appears once, and a duplicate
            // counts as the same entity.
            this.HasKey(x => new { x.ContractId, x.ServiceId });
            this.Property(x => x.ContractId).HasColumnName("SERV_IDENT_CONTRAC");
            this.Property(x => x.ServiceId).HasColumnName("SERV_IDENT_SERVICE");
        }
    }
}
