using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Entidad que almacena los datos de la matriz de grupos y aprovaciones
    /// </summary>
    [Serializable]
    public class ApprovalGroupInfo
    {
        /// <summary>
        /// Gets or sets the approval id.
        /// </summary>
        /// <value>The approval id.</value>
        public int ApprovalId { get; set; }

        /// <summary>
        /// Gets or sets the group id.
        /// </summary>
        /// <value>The group id.</value>
        public int GroupId { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ApprovalGroupInfo()
        { }
    }
}
