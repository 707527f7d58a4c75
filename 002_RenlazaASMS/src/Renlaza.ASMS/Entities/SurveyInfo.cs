using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// defines the survey status info.
    /// </summary>
    [Serializable]
    public class SurveyDataInfo
    {
        /// <summary>
        /// Gets or sets the SurveyId.
        /// </summary>
        public int? SurveyId { get; set; }

        /// <summary>
        /// Gets or sets the ItemId.
        /// </summary>
        public int? ItemId { get; set; }

        /// <summary>
        /// Gets or sets the Type.
        /// </summary>
        public RenlazaType? Type { get; set; }

        /// <summary>
        /// Gets or sets the Token.
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// Gets or sets the StatusId.
        /// </summary>
        public int StatusId { get; set; }
    }
}
