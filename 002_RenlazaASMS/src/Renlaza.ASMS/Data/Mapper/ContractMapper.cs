/*
 * Maps ContractInfo objects onto the ASMS_CONTRACT table for Entity Framework. The constructor
 * places the table in the given schema, keys it on Id, pairs each persisted property with its
 * column and excludes the properties that hold display values or extra data. No relationship to
 * other entities is declared here.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    using System.Data.Entity.Core.Mapping;

    /// <summary>
    /// Clase que nos permite mapear los clases entidad de ContractInfo con la base de datos 
    /// </summary>
    internal class ContractMapper : EntityTypeConfiguration<ContractInfo>
    {
        /// <summary>
        /// Constructor por defecto del mapper de Contract para mapear con la tabla
        /// Fecha Creación: 18/10/2010
        /// </summary>
        /// <param name="schema">Esquema en el que se ejecuta</param>
        public ContractMapper(string schema)
        {
            this.ToTable("ASMS_CONTRACT", schema);
            // Id, stored in CONTRACTID, is the only key column. The context uses it to match
            // loaded contracts with rows on update.
            this.HasKey(x => x.Id);
            this.Property(x => x.Id).HasColumnName("CONTRACTID");
            this.Property(x => x.Name).HasColumnName("NUMBERCONTRACT");
            // CompanyId is a plain column here, not a configured relationship. A contract can
            // therefore be saved with any company value, and no company is loaded with it.
            this.Property(x => x.CompanyId).HasColumnName("VENDORID");
            this.Property(x => x.StartDate).HasColumnName("CONTRACTINI");
            this.Property(x => x.EndDate).HasColumnName("CONTRACTFIN");
            this.Property(x => x.Day).HasColumnName("FL_INT_LIMITDAYS");
            this.Property(x => x.Value).HasColumnName("CONTRACTVALUE");
            this.Property(x => x.Description).HasColumnName("FL_STR_DESCRIPTION");
            this.Property(x => x.HasAlarm).HasColumnName("FL_INT_HAS_ALARM");
            this.Property(x => x.StateId).HasColumnName("FL_STR_STATUSCONTRACT");
            this.Property(x => x.ModelId).HasColumnName("FL_STR_CONTRACT_TYPE");
            this.Property(x => x.UserId).HasColumnName("FL_INT_USER_ID");
            this.Property(x => x.TypeId).HasColumnName("TYPE_ID");
            this.Property(x => x.ClassId).HasColumnName("CLASS_ID");
            this.Property(x => x.ScheduleFlag).HasColumnName("SCHEDULE_FLAG");
            this.Property(x => x.TemplateId).HasColumnName("TEMPLATE_ID");
            // These two columns hold the contract's last change. Unlike the other mappers, the
            // contract has no mapped creation columns.
            this.Property(x => x.ModifiedDate).HasColumnName("CON_MODIFIED_DATE");
            this.Property(x => x.ModifierId).HasColumnName("CON_MODIFIER_ID");

            // None of these ignored properties is read or written by Entity Framework, so names,
            // colours, reason and type values are not filled by a query and are not saved.
            this.Ignore(x => x.CompanyName);
            this.Ignore(x => x.UserName);
            this.Ignore(x => x.StateName);
            this.Ignore(x => x.ModelName);
            this.Ignore(x => x.ReasonId);
            this.Ignore(x => x.ReasonName);
            this.Ignore(x => x.Type);
            this.Ignore(x => x.StringStatusColor);
            this.Ignore(x => x.StatusColor);
            this.Ignore(x => x.Fields);
            this.Ignore(x => x.Additionals);
        }
    }
}
