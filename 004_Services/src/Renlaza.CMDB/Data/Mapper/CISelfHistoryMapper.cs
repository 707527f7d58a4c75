/*
 * Maps CISelfHistoryInfo, a parent/child pair with a relation type, baseline, author and creation
 * date, onto CMDB_CI_CI_HIST in the supplied schema.
 */
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.CMDB.Data.Mapper
{
	using Entities;

	#region Using

	#endregion

	internal class CISelfHistoryMapper : EntityTypeConfiguration<CISelfHistoryInfo>
	{
		/// <summary>
		/// Constructor 
		/// </summary>
		/// <param name="schema">Esquema de BD</param>
		public CISelfHistoryMapper(string schema)
		{
			ToTable("CMDB_CI_CI_HIST", schema);

			// BaseLineId in the key lets the same parent, child and type recur once per baseline;
			// repeating them within one baseline collides.
			HasKey(x => new { x.ParentId, x.ChildId, x.TypeId, x.BaseLineId });

			Property(x => x.ParentId).HasColumnName("FL_INT_CI_PARENT_ID");
			Property(x => x.BaseLineId).HasColumnName("FL_INT_BL_ID");

			Property(x => x.ChildId).HasColumnName("FL_INT_CI_CHILD_ID");

			Property(x => x.TypeId).HasColumnName("FL_STR_RELATIONTYPE_ID");
			Property(x => x.UserId).HasColumnName("AUTHOR_ID");
			Property(x => x.Created).HasColumnName("CREATED_DATE");
		}
	}
}
