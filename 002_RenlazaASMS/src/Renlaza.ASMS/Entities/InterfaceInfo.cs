using System;
namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// A model interface. Its only constructor is parameterless, so every property starts at its
    /// default: the nullable ids as null, and Name and Label as null.
    /// </summary>
    [Serializable]
    public class InterfaceInfo
    {
        public InterfaceInfo()
        {
        }
        /// <summary>
        /// Identificador
        /// </summary>
        public int? Id { get; set; }
        /// <summary>
        /// Nombre
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Alias de la interfaz
        /// </summary>
        public string Label { get; set; }
        /// <summary>
        /// Identificador de la interfaz predefinida asociada
        /// </summary>
        public int? BuiltinId { get; set; }
        /// <summary>
        /// Identificador del proyecto asociado
        /// </summary>
        public int? ProjectId { get; set; }
        /// <summary>
        /// Tipo interno de la interfaz
        /// </summary>
        public RenlazaType Type { get; set; }
        /// <summary>
        /// Identificador del modelo asociado
        /// </summary>
        public int? ModelId { get; set; }
    }
}
