using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Entidad que almacena los datos de categorias en listado de catalogos
    /// </summary>
    [Serializable]
    public class CategoryTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryTypeInfo"/> class.
        /// </summary>
        public CategoryTypeInfo()
        { }

        /// <summary>
        /// Gets or sets the category id.
        /// </summary>
        /// <value>The category id.</value>
        public int? CategoryId { get; set; }

        /// <summary>
        /// Gets or sets the model id.
        /// </summary>
        /// <value>The model id.</value>
        public int? ModelId { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public RenlazaType? Type { get; set; }

        /// <summary>
        /// Gets or sets the cost model id.
        /// </summary>
        /// <value>The cost model id.</value>
        public int? CostModelId { get; set; }

    }
}
