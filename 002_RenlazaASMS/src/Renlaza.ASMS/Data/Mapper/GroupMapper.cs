/*
 * Maps GroupInfo to the AFW_GROUPS table in the given schema, whose columns share the GROU_
 * prefix, with GROU_ID as the single key.
 */
using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class GroupMapper : EntityTypeConfiguration<GroupInfo>
    {
        public GroupMapper(string schema)
        {
            ToTable("AFW_GROUPS", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("GROU_ID");
            Property(x => x.Name).HasColumnName("GROU_NAME");
            Property(x => x.UserId).HasColumnName("GROU_USER_ID");
            Property(x => x.Active).HasColumnName("GROU_IS_ACTIVE");
            Property(x => x.Description).HasColumnName("GROU_DESCRIPTION");
            Property(x => x.GuidLDAP).HasColumnName("GROU_GUID_LDAP");            

            // These five properties have no columns, so they are neither saved nor filled when
            // groups are loaded.
            Ignore(x => x.IsImported);
            Ignore(x => x.IsEditable);
            Ignore(x => x.Price);
            Ignore(x => x.Cost);
            Ignore(x => x.UserName);           
        }
    }
}
