using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Archivo almacenado en la base de datos.
    /// </summary>
    [Serializable]
    public class FileInfo
    {
        /// <summary>
        /// Identificador del archivo.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre del archivo.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Tamaño del archivo en bytes.
        /// </summary>
        public long? Size { get; set; }

        /// <summary>
        /// Tipo de contenido del archivo.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Contenido del archivo.
        /// </summary>
        public byte[] Content { get; set; }

        /// <summary>
        /// Contenido del archivo codificado para su transporte (no se guarda).
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// Fecha de creación.
        /// </summary>
        public DateTime? CreatedDate { get; set; }

        /// <summary>
        /// Fecha de modificación.
        /// </summary>
        public DateTime? ModifiedDate { get; set; }

        /// <summary>
        /// Identificador del usuario que lo creó.
        /// </summary>
        public int? CreatedBy { get; set; }

        /// <summary>
        /// Identificador del usuario que lo modificó.
        /// </summary>
        public int? ModifiedBy { get; set; }
    }
}
