#region

using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

#endregion

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Clase encargada de mapear InterfaceTypeConstantInfo.
    /// </summary>
    internal class InterfaceTypeConstantMapper: EntityTypeConfiguration<InterfaceTypeConstantInfo>
    {
        #region Constructores

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        /// <param name="schema">Esquema de base de datos</param>
        public InterfaceTypeConstantMapper(string schema)
        {
            ToTable("ASMS_INTERFACE_TYPE_CONSTANTS", schema);

            // This is a link table keyed on both columns. A constant can belong to many field
            // types, but each pair can appear only once.
            HasKey(x => new
            {
                x.ConstantId,
                x.Type
            });

            Property(x => x.ConstantId).HasColumnName("CONSTANT_ID");
            Property(x => x.Type).HasColumnName("FIELD_TYPE_ID");
        }

        #endregion
    }
}
