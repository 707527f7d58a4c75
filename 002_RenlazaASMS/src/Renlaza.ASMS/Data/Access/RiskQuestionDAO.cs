namespace Renlaza.ASMS.Data.Access
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;

    using Renlaza.ASMS.Data.Context;
    using Renlaza.ASMS.Entities;
    using Renlaza.ASMS.Exceptions;
    using Renlaza.Common.Exceptions;


    /// <summary>
    /// Data access object RiskQuestion.
    /// </summary>
    public class RiskQuestionDAO : BaseDAO<RiskQuestionInfo, BaseContext>
    {
        /// <summary>
        /// Create a new instance.
        /// </summary>
        /// <param name="context">Database context</param>
        public RiskQuestionDAO(BaseContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Delete a question by Id
        /// </summary>
        /// <param name="questionId">Question Id</param>
        public void Delete(int questionId)
        {
            this.Delete(new RiskQuestionInfo() { Id = questionId });
        }

        /// <summary>
        /// Get all questions by risk
        /// </summary>
        /// <param name="riskId">Risk id</param>
        /// <returns>List questions</returns>
        public List<RiskQuestionInfo> ListbyRisk(int riskId)
        {
            return this.List(x => x.RiskId == riskId);
        }

        /// <summary>
        /// Delete risk questions.
        /// </summary>
        /// <param name="riskId">Risk identifier</param>
        [ExceptionCallHandler(PolicyType.DataAccess)]
        public virtual void DeletebyRisk(int riskId)
        {
            // RemoveRange enumerates the query, loading every question of the risk before marking
            // it deleted. SaveChanges then writes all the removals within this call.
            context.RiskQuestions.RemoveRange(context.RiskQuestions.Where(x => x.RiskId == riskId));
            context.SaveChanges();
        }

        /// <summary>
        /// List risk questions by model
        /// </summary>
        /// <param name="modelId">Model identifier</param>
        /// <returns>List questions</returns>
        public List<RiskQuestionInfo> ListbyModel(int modelId)
        {
            // riskIds is not run here. It stays a query and is composed into the question query,
            // so the whole lookup is a single query. Questions whose RiskId is null never match.
            var riskIds = this.context.Risks.Where(r => r.ModelId == modelId).Select(r => r.Id);
            return this.List(x => riskIds.Contains(x.RiskId.Value));
        }

        /// <summary>
        /// List risk questions by status
        /// </summary>
        /// <param name="statusId">Status identifier</param>
        /// <returns>List questions</returns>
        public List<RiskQuestionInfo> ListbyStatus(int statusId)
        {
            // Same pattern as ListbyModel, selecting risks by status instead of by model.
            var riskIds = this.context.Risks.Where(r => r.StatusId == statusId).Select(r => r.Id);
            return this.List(x => riskIds.Contains(x.RiskId.Value));
        }

        /// <summary>
        /// Get the questions matching the given answers
        /// </summary>
        /// <param name="riskAnswers">Risk answers</param>
        /// <returns>List questions</returns>
        public List<RiskQuestionInfo> ListbyAnswers(List<RiskAnswerInfo> riskAnswers)
        {
            // The answers' QuestionIds are gathered into a local list, and the query sends that
            // list as a set of values. riskAnswers must not be null. An empty list yields no
            // questions, and a repeated id returns its question only once.
            var questionIds = new List<int?>();
            
            foreach (var answer in riskAnswers)
            {
                questionIds.Add(answer.QuestionId);
            }
            
            Expression<Func<RiskQuestionInfo, bool>> query = x => questionIds.Contains(x.Id);
            
            return this.List(query);
        }

        /// <summary>
        /// Get a question by answer
        /// </summary>
        /// <param name="answerId">Answer id</param>
        /// <returns>Question</returns>
        public RiskQuestionInfo GetbyAnswer(int answerId)
        {
            // The answer's QuestionId is resolved inside the same query. Returns null when the
            // answer does not exist.
            var questionIds = this.context.RiskAnswers.Where(r => r.Id == answerId).Select(r => (int?)r.QuestionId);
            return this.List(x => questionIds.Contains(x.Id)).FirstOrDefault();
        }
    }
}
