using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Centro de costos y proyecto
    /// </summary>
    [Serializable]
    public class CostCenterProjectInfo
    {
        /// <summary>
        /// Gets or sets the costcenter identificador.
        /// </summary>
        /// <value>The costcenter identificador.</value>
        public int CostcenterId { get; set; }

        /// <summary>
        /// Gets or sets the project identificador.
        /// </summary>
        /// <value>The project identificador.</value>
        public int ProjectId { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CostCenterProjectInfo"/> class.
        /// </summary>
        public CostCenterProjectInfo() { }
    }
}
