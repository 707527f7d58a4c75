using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// defines the <see cref="InterfaceConstantInfo" /> class.
    /// </summary>
    [Serializable]
    public class InterfaceConstantInfo
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }
    }
}
