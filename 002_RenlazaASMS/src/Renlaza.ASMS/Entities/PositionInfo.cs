using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Posición geográfica reportada por el dispositivo de un elemento.
    /// </summary>
    [Serializable]
    public class PositionInfo
    {
        /// <summary>
        /// Identificador de la posición.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Protocolo con el que se reportó la posición.
        /// </summary>
        public string Protocol { get; set; }

        /// <summary>
        /// Identificador del elemento.
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// Tipo del elemento.
        /// </summary>
        public RenlazaType ItemType { get; set; }

        /// <summary>
        /// Fecha en que el servidor recibió la posición.
        /// </summary>
        public DateTime ServerDate { get; set; }

        /// <summary>
        /// Fecha de la posición según el dispositivo.
        /// </summary>
        public DateTime? DeviceDate { get; set; }

        /// <summary>
        /// Indica si la posición es válida.
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// Latitud en grados.
        /// </summary>
        public double Latitude { get; set; }

        /// <summary>
        /// Longitud en grados.
        /// </summary>
        public double Longitude { get; set; }

        /// <summary>
        /// Altitud en metros.
        /// </summary>
        public double? Altitude { get; set; }

        /// <summary>
        /// Velocidad.
        /// </summary>
        public double? Speed { get; set; }

        /// <summary>
        /// Rumbo en grados.
        /// </summary>
        public double? Course { get; set; }

        /// <summary>
        /// Dirección de la posición.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Atributos adicionales reportados por el dispositivo.
        /// </summary>
        public string Attributes { get; set; }

        /// <summary>
        /// Precisión de la posición en metros.
        /// </summary>
        public double? Accuracy { get; set; }
    }
}
