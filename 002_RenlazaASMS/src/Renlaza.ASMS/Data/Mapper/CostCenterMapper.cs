/*
 * Configures Entity Framework to map CostCenterInfo onto the ASMS_COST_CENTER table, in the schema
 * given to the constructor, with Id as the single key and each property bound to an upper-case
 * column.
 */
using Renlaza.ASMS.Entities;
using System;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class CostCenterMapper : EntityTypeConfiguration<CostCenterInfo>
    {
        public CostCenterMapper(string schema)
        {
            this.ToTable("ASMS_COST_CENTER", schema);

            this.HasKey(x => x.Id);

            this.Property(x => x.Id).HasColumnName("ID");
            this.Property(x => x.Name).HasColumnName("NAME");
            this.Property(x => x.Description).HasColumnName("DESCRIPTION");
            this.Property(x => x.Code).HasColumnName("CODE");
            // ParentId is mapped only as a plain column; this mapper sets up no navigation or
            // foreign-key relationship for it.
            this.Property(x => x.ParentId).HasColumnName("PARENT_ID");
            this.Property(x => x.Type).HasColumnName("TYPE");
        }
    }
}
