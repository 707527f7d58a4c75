using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Centro de costo com información para persistencia
    /// </summary>
    [Serializable]
    public class CostCenterInfo
    {
        /// <summary>
        /// Constructor del centro de costo
        /// </summary>
        public CostCenterInfo()
        {

        }

        /// <summary>
        /// Gets or sets the identificador.
        /// </summary>
        /// <value>The identificador.</value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>The code.</value>
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets the parent identificador.
        /// </summary>
        /// <value>The parent identificador.</value>
        public int? ParentId { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public CostCenterType? Type { get; set; }
    }
}
