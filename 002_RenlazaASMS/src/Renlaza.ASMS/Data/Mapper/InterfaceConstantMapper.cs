#region

using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

#endregion

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Clase encargada de mapear InterfaceConstantInfo.
    /// </summary>
    internal class InterfaceConstantMapper: EntityTypeConfiguration<InterfaceConstantInfo>
    {
        #region Constructores

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        /// <param name="schema">Esquema de base de datos</param>
        public InterfaceConstantMapper(string schema)
        {
            ToTable("ASMS_INTERFACE_CONSTANTS", schema);

            // Only Id is declared as the key. Nothing in this mapping makes Name unique.
            HasKey(x => x.Id);

            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.Name).HasColumnName("NAME");
            Property(x => x.Value).HasColumnName("VALUE");
        }

        #endregion
    }
}
