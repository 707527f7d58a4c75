using System;

namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Documento (archivo) del gestor de contenidos
    /// </summary>
    public class DocumentInfo
    {
        /// <summary>
        /// Identificador
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Descripcion
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Fecha de creacion
        /// </summary>
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// Usuario que modifico por ultima vez
        /// </summary>
        public string LastModifiedUsername { get; set; }
    }
}
