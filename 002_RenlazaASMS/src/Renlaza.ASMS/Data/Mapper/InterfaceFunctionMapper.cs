#region

using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

#endregion

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Clase encargada de mapear InterfaceFunctionInfo.
    /// </summary>
    internal class InterfaceFunctionMapper: EntityTypeConfiguration<InterfaceFunctionInfo>
    {
        #region Constructores

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        /// <param name="schema">Esquema de base de datos</param>
        public InterfaceFunctionMapper(string schema)
        {
            ToTable("ASMS_INTERFACE_FUNCTIONS", schema);

            HasKey(x => x.Id);

            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.Name).HasColumnName("NAME");
            Property(x => x.Value).HasColumnName("VALUE");
            // This Type holds a field type (FIELD_TYPE_ID), not the item type used elsewhere.
            Property(x => x.Type).HasColumnName("FIELD_TYPE_ID");
            Property(x => x.Params).HasColumnName("PARAMETERS");

            // ParametersList has no column. Only the Params text in PARAMETERS is loaded and
            // saved.
            Ignore(x => x.ParametersList);
        }

        #endregion
    }
}
