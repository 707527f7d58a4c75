using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Entidad que alberga los datos para almacenar los detalles de una aprobación
    /// </summary>
    [Serializable]
    public class ApprovalDetailInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApprovalDetailInfo"/> class.
        /// </summary>
        public ApprovalDetailInfo()
        { }

        /// <summary>
        /// Gets or sets the result id.
        /// </summary>
        /// <value>The result id.</value>
        public int? ResultId { get; set; }

        /// <summary>
        /// Gets or sets the approval id.
        /// </summary>
        /// <value>The approval id.</value>
        public int? ApprovalId { get; set; }

        /// <summary>
        /// Gets or sets the item id.
        /// </summary>
        /// <value>The item id.</value>
        public int? ItemId { get; set; }

        /// <summary>
        /// Gets or sets the status id.
        /// </summary>
        /// <value>The status id.</value>
        public int StatusId { get; set; }

        /// <summary>
        /// Gets or sets the name of the status.
        /// </summary>
        /// <value>The name of the status.</value>
        public string StatusName { get; set; }

        /// <summary>
        /// Gets or sets the group id.
        /// </summary>
        /// <value>The group id.</value>
        public int? GroupId { get; set; }

        /// <summary>
        /// Gets or sets the name of the group.
        /// </summary>
        /// <value>The name of the group.</value>
        public string GroupName { get; set; }

        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        /// <value>The user id.</value>
        public int? UserId { get; set; }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the approval date.
        /// </summary>
        /// <value>The approval date.</value>
        public DateTime? ApprovalDate { get; set; }

        /// <summary>
        /// Gets or sets the voted date.
        /// </summary>
        /// <value>The voted date.</value>
        public DateTime? VotedDate { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        /// <value>The result.</value>
        public int? Result { get; set; }

        /// <summary>
        /// Gets or sets the approval result.
        /// </summary>
        /// <value>The approval result.</value>
        public int? ApprovalResult { get; set; }

        /// <summary>
        /// Gets or sets the color of the string status.
        /// </summary>
        /// <value>The color of the string status.</value>
        public string StringStatusColor { 
            get
            {
                return StatusInfo.ColortoString(StatusColor);
            }
            set
            {
                StatusColor = StatusInfo.StringtoColor(value);
            } 
        }

        /// <summary>
        /// Gets or sets the color of the status.
        /// </summary>
        /// <value>The color of the status.</value>
        public System.Drawing.Color StatusColor { get; set; }
    }
}
