/*
 * Maps the CISelfDWInfo entity onto the CMDB_CI_CI_DW table, in a schema the caller chooses, and
 * names the column for each property.
 */
using Renlaza.CMDB.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.CMDB.Data.Mapper
{
	internal class CISelfDWMapper : EntityTypeConfiguration<CISelfDWInfo>
	{
		public CISelfDWMapper(string schema)
		{
			ToTable("CMDB_CI_CI_DW", schema);
			// Created is part of the key, so one parent, child and relation type can have many
			// rows that differ only in their creation time.
			HasKey(x => new { x.ParentId, x.ChildId, x.TypeId, x.Created });
			Property(x => x.ParentId).HasColumnName("FL_INT_CI_PARENT_ID");
			Property(x => x.ChildId).HasColumnName("FL_INT_CI_CHILD_ID");
			Property(x => x.TypeId).HasColumnName("FL_STR_RELATIONTYPE_ID");
			Property(x => x.UserId).HasColumnName("AUTHOR_ID");
			Property(x => x.Created).HasColumnName("CREATED_DATE");
			Property(x => x.SourceName).HasColumnName("RELATION_SOURCE_NAME");
			Property(x => x.TargetName).HasColumnName("RELATION_TARGET_NAME");
			Property(x => x.UserName).HasColumnName("AUTHOR_NAME");
		}
	}
}
