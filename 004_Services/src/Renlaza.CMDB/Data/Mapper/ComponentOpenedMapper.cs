using System.Data.Entity.ModelConfiguration;

namespace Renlaza.CMDB.Data.Mapper
{
	using Entities;

	#region Using

	#endregion

	/// <summary>
	/// Clase que realiza el mapeo de los componentes de CMDB
	/// </summary>
	internal class ComponentOpenedMapper : EntityTypeConfiguration<ComponentOpenedInfo>
	{
		/// <summary>
		/// Manipulador del mapeo del componente
		/// </summary>
		/// <param name="schema">Esquema de BD</param>
		public ComponentOpenedMapper(string schema)
		{
			ToTable("CMDB_COMPONENT", schema);

			HasKey(x => x.Id);

			Property(x => x.Id).HasColumnName("FL_INT_COMPONENT_ID");

			Property(x => x.CIId).HasColumnName("FL_INT_CI_ID");

			Property(x => x.CategoryId).HasColumnName("FL_INT_TYPE_ITEM_ID");

			Property(x => x.Name).HasColumnName("FL_STR_COMPONENT_NAME");

			Property(x => x.Description).HasColumnName("FL_STR_DESCRIPTION");

			// CategoryName is not a column of CMDB_COMPONENT, so it is never saved from this
			// entity. The history table keeps its own stored copy.
			Ignore(x => x.CategoryName);
		}
	}
}
