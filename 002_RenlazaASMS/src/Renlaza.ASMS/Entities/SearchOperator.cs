using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Operador de búsqueda de una interfaz de datos.
    /// </summary>
    [Serializable]
    public class SearchOperator
    {
        /// <summary>
        /// Identificador del operador.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre del operador.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Valor (expresión) del operador.
        /// </summary>
        public string Value { get; set; }
    }
}
