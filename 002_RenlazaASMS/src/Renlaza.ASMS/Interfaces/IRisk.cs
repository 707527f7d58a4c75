using System.Collections.Generic;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface IRisk
    /// </summary>
    public interface IRisk
    {
        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        void Add(RiskInfo item);

        /// <summary>
        /// Updates the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        void Update(RiskInfo item);

        /// <summary>
        /// Deletes the specified identifier.
        /// </summary>
        /// <param name="riskId">The identifier.</param>
        void Delete(int riskId);

        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <param name="riskId">The identifier.</param>
        /// <returns>RiskInfo.</returns>
        RiskInfo GetObject(int riskId);

        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <param name="modelId">The model id.</param>
        /// <param name="statusId">The status id.</param>
        /// <returns>RiskInfo.</returns>
        RiskInfo GetbyModel(int modelId, int statusId);

        /// <summary>
        /// Adds the question.
        /// </summary>
        /// <param name="item">The item.</param>
        void AddQuestion(RiskQuestionInfo item);

        /// <summary>
        /// Updates the question.
        /// </summary>
        /// <param name="item">The item.</param>
        void UpdateQuestion(RiskQuestionInfo item);

        /// <summary>
        /// Deletes the question.
        /// </summary>
        /// <param name="questionId">The question identifier.</param>
        void DeleteQuestion(int questionId);

        /// <summary>
        /// Gets the question.
        /// </summary>
        /// <param name="questionId">The question identifier.</param>
        /// <returns>RiskQuestionInfo.</returns>
        RiskQuestionInfo GetQuestion(int questionId);

        /// <summary>
        /// Adds the answer.
        /// </summary>
        /// <param name="item">The item.</param>
        void AddAnswer(RiskAnswerInfo item);

        /// <summary>
        /// Deletes the answer.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        void DeleteAnswer(int itemId);

        /// <summary>
        /// Lists the by model.
        /// </summary>
        /// <param name="modelId">The model identifier.</param>
        /// <returns>List&lt;RiskInfo&gt;.</returns>
        List<RiskInfo> ListbyModel(int modelId);

        /// <summary>
        /// Lists the question.
        /// </summary>
        /// <param name="riskId">The risk identifier.</param>
        /// <returns>List&lt;RiskQuestionInfo&gt;.</returns>
        List<RiskQuestionInfo> ListQuestion(int riskId);

        /// <summary>
        /// Lists the question by status.
        /// </summary>
        /// <param name="statusId">The status identifier.</param>
        /// <returns>List&lt;RiskQuestionInfo&gt;.</returns>
        List<RiskQuestionInfo> ListQuestionbyStatus(int statusId);

        /// <summary>
        /// Lists the answer.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <returns>List&lt;RiskAnswerInfo&gt;.</returns>
        List<RiskAnswerInfo> ListAnswer(int itemId);

        /// <summary>
        /// Lists the answer.
        /// </summary>
        /// <param name="itemId">Id of the item</param>
        /// <param name="statusId">Id of the status</param>
        /// <returns>List&lt;RiskAnswerInfo&gt;.</returns>
        List<RiskAnswerInfo> ListAnswer(int itemId, int statusId);

        /// <summary>
        /// Evaluates the level of risk.
        /// </summary>
        /// <param name="answers">List of answers</param>
        /// <param name="statusId">The status id.</param>
        /// <returns>Level of risk.</returns>
        RiskLevel EvaluateRiskLevel(List<RiskAnswerInfo> answers, int statusId);

        /// <summary>
        /// Determines whether has pending risk.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="statusId">Id of the state being validated.</param>
        /// <returns><c>true</c> if the item has pending risk, <c>false</c> otherwise.</returns>
        bool HasPendingRisk(int itemId, int statusId);


        /// <summary>
        /// Saves the answers.
        /// </summary>
        /// <param name="answers">List of answers</param>
        /// <param name="statusId">The status id.</param>
        void SaveAnswers(List<RiskAnswerInfo> answers, int statusId);

        /// <summary>
        /// Determines whether the specified status has questions.
        /// </summary>
        /// <param name="statusId">The status identifier.</param>
        /// <returns><c>true</c> if the specified status has questions; otherwise, <c>false</c>.</returns>
        bool HasRisk(int statusId);
    }
}
