using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    ///  defines the <see cref="InterfaceTypeConstantInfo" /> class.
    /// </summary>
    [Serializable]
    public class InterfaceTypeConstantInfo
    {
        /// <summary>
        /// Gets or sets the ConstantId.
        /// </summary>
        public int ConstantId { get; set; }

        /// <summary>
        /// Gets or sets the Type.
        /// </summary>
        public FieldType Type { get; set; }
    }
}
