using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Tiempo integrado (del sistema) de los modelos.
    /// </summary>
    [Serializable]
    public class TimeBuiltinInfo
    {
        /// <summary>
        /// Identificador del tiempo integrado.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre del tiempo.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Tipo de elemento del flujo.
        /// </summary>
        public RenlazaType? Type { get; set; }

        /// <summary>
        /// Tipo de acuerdo (SLA, OLA, UC).
        /// </summary>
        public RenlazaType? ContractType { get; set; }
    }
}
