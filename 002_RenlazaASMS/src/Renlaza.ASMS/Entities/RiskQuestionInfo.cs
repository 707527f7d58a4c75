using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Riesgo de la pregunta al risk <see cref="RiskQuestionInfo">RiskQuestionInfo</see>
    /// </summary>
    [Serializable]
    public class RiskQuestionInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="RiskQuestionInfo"/> class.
        /// </summary>
        public RiskQuestionInfo()
        {
        }

        /// <summary>
        /// Gets or sets the id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the riskId
        /// </summary>
        public int? RiskId { get; set; }

        /// <summary>
        /// Gets or sets the question
        /// </summary>
        public string Question { get; set; }

        /// <summary>
        /// Gets or sets the positiveScore
        /// </summary>
        public int PositiveScore { get; set; }

        /// <summary>
        /// Gets or sets the negativeScore
        /// </summary>
        public int NegativeScore { get; set; }
    }
}
