namespace Renlaza.QUAMELIO.Data.Mapper
{
    using Renlaza.QUAMELIO.Entities;
    using System.Data.Entity.ModelConfiguration;

    /// <summary>
    /// ORM mapper class for ServiceContractInfo.<br />
    /// Mapping of object to table QUAMELIO_SERVICE_CONTRACT in data base.
    /// </summary>
    internal class ServiceContractMapper : EntityTypeConfiguration<ServiceContractInfo>
    {
        /// <summary>
        /// Constructor of the mapper which assigns the table name.
        /// </summary>
        /// <param name="schema">Name of the database schema.</param>
        public ServiceContractMapper(string schema)
        {
            ToTable("QUAMELIO_SERVICE_CONTRACT", schema);
            // The table holds only this pair, so each service and contract can be linked only
            // once.
            HasKey(translator => new { translator.ServiceId, translator.ContractId });
            Property(translator => translator.ServiceId).HasColumnName("SERV_IDENT_SERVICE");
            Property(translator => translator.ContractId).HasColumnName("SERV_IDENT_CONTRAC");
        }
    }
}
