using System;

namespace Renlaza.ASMS.Entities
{

    /// <summary>
    /// defines the <see cref="ProcessInfo"/> class.
    /// </summary>
    [Serializable]
    public class ProcessInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="ProcessInfo"/> class.
        /// </summary>
        public ProcessInfo()
        {
        }

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the cost process model.
        /// </summary>
        public string Model { get; set; }
    }
}
