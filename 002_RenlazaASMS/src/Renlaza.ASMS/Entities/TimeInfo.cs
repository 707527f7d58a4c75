using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Tiempo de un modelo: se mide entre un estado inicial y un estado final.
    /// </summary>
    [Serializable]
    public class TimeInfo
    {
        /// <summary>
        /// Identificador del tiempo.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre del tiempo.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Identificador del estado en que inicia el tiempo.
        /// </summary>
        public int StartStatusId { get; set; }

        /// <summary>
        /// Nombre del estado en que inicia el tiempo.
        /// </summary>
        public string StartStatusName { get; set; }

        /// <summary>
        /// Identificador del estado en que termina el tiempo.
        /// </summary>
        public int EndStatusId { get; set; }

        /// <summary>
        /// Nombre del estado en que termina el tiempo.
        /// </summary>
        public string EndStatusName { get; set; }

        /// <summary>
        /// Identificador del modelo.
        /// </summary>
        public int ModelId { get; set; }

        /// <summary>
        /// Tipo de acuerdo (SLA, OLA, UC) al que aplica el tiempo.
        /// </summary>
        public RenlazaType? ContractType { get; set; }

        /// <summary>
        /// Nombre del tipo de acuerdo.
        /// </summary>
        public string AgreeName { get; set; }

        /// <summary>
        /// Identificador del tiempo integrado del que proviene.
        /// </summary>
        public int? BuiltinId { get; set; }

        /// <summary>
        /// Meta del tiempo.
        /// </summary>
        public int? Target { get; set; }

        /// <summary>
        /// Porcentaje de cumplimiento.
        /// </summary>
        public int? Compliance { get; set; }

        /// <summary>
        /// Prioridades del tiempo (serializadas).
        /// </summary>
        public string Priority { get; set; }

        /// <summary>
        /// Prioridades del tiempo.
        /// </summary>
        public List<TimePriorityInfo> Priorities
        {
            get
            {
                if (string.IsNullOrEmpty(Priority))
                    return new List<TimePriorityInfo>();

                return new JavaScriptSerializer().Deserialize<List<TimePriorityInfo>>(Priority);
            }
            set
            {
                Priority = new JavaScriptSerializer().Serialize(value);
            }
        }

        /// <summary>
        /// Indica si el tiempo es integrado (del sistema).
        /// </summary>
        public bool IsBuiltin
        {
            get { return BuiltinId.HasValue; }
        }

        /// <summary>
        /// Indica si el tiempo se puede editar.
        /// </summary>
        public bool IsEditable
        {
            get { return !IsBuiltin; }
        }
    }
}
