using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Riesgo de la respuesta al risk <see cref="RiskAnswerInfo">RiskAnswerInfo</see>
    /// </summary>
    [Serializable]
    public class RiskAnswerInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="RiskAnswerInfo"/> class.
        /// </summary>
        public RiskAnswerInfo()
        {
        }

        /// <summary>
        /// Gets or sets the id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the itemId
        /// </summary>
        public int? ItemId { get; set; }

        /// <summary>
        /// Gets or sets the questionId
        /// </summary>
        public int? QuestionId { get; set; }

        /// <summary>
        /// Gets or sets the userId
        /// </summary>
        public int? UserId { get; set; }

        /// <summary>
        /// Gets or sets the response
        /// </summary>
        public int? Response { get; set; }

        /// <summary>
        /// Gets or sets the username
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the Date completed
        /// </summary>
        public DateTime? Date { get; set; }

        /// <summary>
        /// Gets or sets the score
        /// </summary>
        public int? Score { get; set; }
    }
}
