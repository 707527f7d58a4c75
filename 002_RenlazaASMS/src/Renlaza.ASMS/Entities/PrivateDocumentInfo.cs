using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Documento marcado como privado.
    /// </summary>
    [Serializable]
    public class PrivateDocumentInfo
    {
        /// <summary>
        /// Identificador del documento.
        /// </summary>
        public int Id { get; set; }
    }
}
