using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// The ids and Date are non-nullable, so an unset record carries 0 and DateTime.MinValue rather
    /// than null. The name fields sit beside UserInactive and UserReplace and are not derived from
    /// them here.
    /// </summary>
    [Serializable]
    public class RoutingExecInfo
    {
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the RoutingId.
        /// </summary>
        public int RoutingId { get; set; }

        /// <summary>
        /// Gets or sets the UserInactive.
        /// </summary>
        public int UserInactive { get; set; }

        /// <summary>
        /// Gets or sets the UserInactiveName.
        /// </summary>
        public string UserInactiveName { get; set; }

        /// <summary>
        /// Gets or sets the UserReplace.
        /// </summary>
        public int UserReplace { get; set; }

        /// <summary>
        /// Gets or sets the UserReplaceName.
        /// </summary>
        public string UserReplaceName { get; set; }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Gets or sets the CaseId.
        /// </summary>
        public int CaseId { get; set; }

        /// <summary>
        /// Gets or sets the CaseType.
        /// </summary>
        public RenlazaType CaseType { get; set; }
    }
}
