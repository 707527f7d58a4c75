using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// ProcessProject
    /// </summary>
    [Serializable]
    public class ProcessProjectInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="ProcessProjectInfo"/> class.
        /// </summary>
        public ProcessProjectInfo()
        {
        }

        /// <summary>
        /// Gets or sets the ProcessId
        /// </summary>
        public int ProcessId { get; set;}

        /// <summary>
        /// Gets or sets the ProjectId.
        /// </summary>
        public int ProjectId { get; set; }
    }
}
