using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Usuario perteneciente a una empresa.
    /// </summary>
    [Serializable]
    public class UserCompanyInfo
    {
        /// <summary>
        /// Identificador de la empresa.
        /// </summary>
        public int CompanyId { get; set; }

        /// <summary>
        /// Identificador del usuario.
        /// </summary>
        public int UserId { get; set; }
    }
}
