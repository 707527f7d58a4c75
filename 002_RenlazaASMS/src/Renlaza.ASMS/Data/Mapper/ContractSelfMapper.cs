/*
 * Maps ContractSelfInfo to the ASMS_CONTRACT_SELF table, under the schema passed in, as a link
 * table between parent and child ids.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class ContractSelfMapper : EntityTypeConfiguration<ContractSelfInfo>
    {
        public ContractSelfMapper(string schema)
        {
            ToTable("ASMS_CONTRACT_SELF", schema);

            // This composite key allows each parent-child pair only once, while one parent may
            // still link to many children.
            HasKey(x => new {x.ParentId, x.ChildId});
            Property(x => x.ParentId).HasColumnName("PARENT_ID");
            Property(x => x.ChildId).HasColumnName("CHILD_ID");
        }
    }
}
