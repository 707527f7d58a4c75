using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Entidad que recibe los datos para la matriz que carga los items y la prioridad
    /// </summary>
    [Serializable]
    public class MatrixInfo
    {
        public MatrixInfo()
        { }

        public int ImpactId { get; set; }

        public int UrgencyId { get; set; }

        public int PriorityId { get; set; }

        public int? ProjectId { get; set; }

        public RenlazaType? Type { get; set; }
    }
}
