using System.Data.Entity.ModelConfiguration;

namespace Renlaza.CMDB.Data.Mapper
{
	using Entities;

	#region Using

	#endregion

	/// <summary>
	/// Clase que realiza el mapeo de la información de historico de componentes de CMDB
	/// </summary>
	internal class ComponentHistoryMapper : EntityTypeConfiguration<ComponentHistoryInfo>
	{
		/// <summary>
		/// Manipulador del mapeo del componente
		/// </summary>
		/// <param name="schema">Esquema de BD</param>
		public ComponentHistoryMapper(string schema)
		{
			ToTable("CMDB_COMPONENT_HIST", schema);

			// A component appears once per baseline, so Id alone does not identify a row here.
			HasKey(x => new { x.Id, x.BaseLineId });

			Property(x => x.Id).HasColumnName("FL_INT_COMPONENT_ID");

			Property(x => x.BaseLineId).HasColumnName("FL_INT_BL_ID");

			Property(x => x.CIId).HasColumnName("FL_INT_CI_ID");

			Property(x => x.CategoryId).HasColumnName("FL_INT_TYPE_ITEM_ID");

			Property(x => x.Name).HasColumnName("FL_STR_COMPONENT_NAME");

			Property(x => x.Description).HasColumnName("FL_STR_DESCRIPTION");

			// In the history table the category name is a stored column, unlike the live component
			// mapping, which ignores it.
			Property(x => x.CategoryName).HasColumnName("FL_STR_TYPE_NAME");
		}

	}
}
