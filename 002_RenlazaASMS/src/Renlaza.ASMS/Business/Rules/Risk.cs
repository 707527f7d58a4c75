namespace Renlaza.ASMS.Business.Rules
{
    using Renlaza.ASMS.Data.Context;
    using System;
    using Renlaza.ASMS.Entities;
    using Renlaza.ASMS.Interfaces;
    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Exceptions;
    using Renlaza.Common.Exceptions;
    using System.Collections.Generic;
    using System.Security.Permissions;

    /// <summary>
    /// Business component for risks.
    /// Performs the Add, Delete, Update and Get operations for risks, risk questions and risk answers.
    /// </summary>
    /// <seealso cref="Renlaza.ASMS.Interfaces.IRisk" />
    public class Risk : IRisk
    {
        #region Attributes
        /// <summary>
        /// The context
        /// </summary>
        private readonly BaseContext context;

        /// <summary>
        /// The lazy risk module
        /// </summary>
        private readonly Lazy<RiskDAO> lazyModuleRisk;

        /// <summary>
        /// The lazy module answer
        /// </summary>
        private readonly Lazy<RiskAnswerDAO> lazyModuleAnswer;

        /// <summary>
        /// The lazy module question
        /// </summary>
        private readonly Lazy<RiskQuestionDAO> lazyModuleQuestion;
        #endregion Attributes

        #region Properties

        /// <summary>
        /// Gets the module risk.
        /// </summary>
        /// <value>
        /// The module risk.
        /// </value>
        private RiskDAO moduleRisk
        {
            get
            {
                // Value creates the DAO on first access only. A method that touches one DAO never
                // builds the others.
                return this.lazyModuleRisk.Value;
            }
        }

        /// <summary>
        /// Gets the module answer.
        /// </summary>
        /// <value>
        /// The module answer.
        /// </value>
        private RiskAnswerDAO moduleAnswer
        {
            get
            {
                return this.lazyModuleAnswer.Value;
            }
        }

        /// <summary>
        /// Gets the module question.
        /// </summary>
        /// <value>
        /// The module question.
        /// </value>
        private RiskQuestionDAO moduleQuestion
        {
            get
            {
                return this.lazyModuleQuestion.Value;
            }
        }
        #endregion Properties

        #region Business

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="Risk" />
        /// </summary>
        /// <param name="_context">Represent a risk context</param>
        /// <param name="_lazyModuleRisk">Represent a risk business</param>
        /// <param name="_lazyModuleAnswer">Represent a risk answer business</param>
        /// <param name="_lazyModuleQuestion">Represent a risk question business</param>
        public Risk(BaseContext _context, Lazy<RiskDAO> _lazyModuleRisk, Lazy<RiskAnswerDAO> _lazyModuleAnswer, Lazy<RiskQuestionDAO> _lazyModuleQuestion)
        {
            this.context = _context;
            this.lazyModuleRisk = _lazyModuleRisk;
            this.lazyModuleAnswer = _lazyModuleAnswer;
            this.lazyModuleQuestion = _lazyModuleQuestion;
        }

        /// <summary>
        /// Add a risk in Data base
        /// </summary>
        /// <param name="item">Risk info</param>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Risks.Add")]
        public void Add(RiskInfo item)
        {
            // The Risks.Add role is demanded before the body runs. A caller without it gets a
            // SecurityException, and no transaction is opened. On any exception the transaction is
            // rolled back and the exception is rethrown with its original stack trace. The using
            // block disposes the transaction either way.
            using (var transaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    this.moduleRisk.Add(item);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Add a risk question in Data base
        /// </summary>
        /// <param name="item">Question info</param>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public void AddQuestion(RiskQuestionInfo item)
        {
            this.moduleQuestion.Add(item);
        }

        /// <summary>
        /// Add a risk answer in Data base
        /// </summary>
        /// <param name="item">Answer info</param>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public void AddAnswer(RiskAnswerInfo item)
        {
            // The score is copied from the question when the answer is added, so later changes to
            // the question's scores do not alter stored answers. A Response of exactly 1 takes
            // PositiveScore; any other value, including 0, takes NegativeScore.
            var question = this.moduleQuestion.GetObject(new object[] { item.QuestionId });
            if (item.Response == 1)
                item.Score = question.PositiveScore;
            else
                item.Score = question.NegativeScore;
            // DateTime.Now is server local time, not UTC.
            item.Date = DateTime.Now;
            this.moduleAnswer.Add(item);
        }

        /// <summary>
        /// Update a Risk
        /// </summary>
        /// <param name="item">Risk Information</param>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Risks.Update")]
        public void Update(RiskInfo item)
        {
            // The Risks.Update role is demanded first. The update is committed only if the DAO
            // call returns; otherwise it is rolled back and the exception is rethrown.
            using (var transaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    this.moduleRisk.Update(item);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Update a Risk Question
        /// </summary>
        /// <param name="item">Question Information</param>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public void UpdateQuestion(RiskQuestionInfo item)
        {
            this.moduleQuestion.Update(item);
        }

        /// <summary>
        /// Delete a risk
        /// </summary>
        /// <param name="riskId">Risk identifier</param>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Risks.Delete")]
        public void Delete(int riskId)
        {
            using (var transaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    ////Delete all question of risk
                    this.moduleQuestion.DeletebyRisk(riskId);
                    // The risk is deleted only after its questions. Both steps share one
                    // transaction, so a failure in either step rolls back both and leaves the risk
                    // with its questions.
                    this.moduleRisk.Delete(riskId);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Delete a risk Question
        /// </summary>
        /// <param name="questionId">Question identifier</param>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public void DeleteQuestion(int questionId)
        {
            using (var transaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    this.moduleQuestion.Delete(questionId);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Delete a risk asnwer
        /// </summary>
        /// <param name="answerId">Answer identifier</param>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public void DeleteAnswer(int answerId)
        {
            using (var transaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    this.moduleAnswer.Delete(answerId);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the riskinfo by model
        /// </summary>
        /// <param name="modelId">
        /// Model identifier
        /// </param>
        /// <param name="statusId">
        /// The status identifier.
        /// </param>
        /// <returns>
        /// RiskInfo object
        /// </returns>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public RiskInfo GetbyModel(int modelId, int statusId)
        {
            return this.moduleRisk.GetbyModel(modelId, statusId);
        }

        /// <summary>
        /// Gets the riskinfo by identifier
        /// </summary>
        /// <param name="riskId">Risk identifier</param>
        /// <returns>RiskInfo object</returns>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Risks.GetObject")]
        public RiskInfo GetObject(int riskId)
        {
            // GetObject takes its key as an object array; here it holds the single risk
            // identifier.
            return this.moduleRisk.GetObject(new object[] { riskId });
        }

        /// <summary>
        /// Gets the question
        /// </summary>
        /// <param name="questionId">The question identifier.</param>
        /// <returns>Question info</returns>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public RiskQuestionInfo GetQuestion(int questionId)
        {
            return this.moduleQuestion.GetObject(new object[] { questionId });
        }

        /// <summary>
        /// Get the question list by risk
        /// </summary>
        /// <param name="riskId">Risk identifier</param>
        /// <returns>Question info list</returns>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public List<RiskQuestionInfo> ListQuestion(int riskId)
        {
            return this.moduleQuestion.ListbyRisk(riskId);
        }

        /// <summary>
        /// Get the question list by status
        /// </summary>
        /// <param name="statusId">The status identifier.</param>
        /// <returns>
        /// Question info list
        /// </returns>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public List<RiskQuestionInfo> ListQuestionbyStatus(int statusId)
        {
            return this.moduleQuestion.ListbyStatus(statusId);
        }

        /// <summary>
        /// Get list of answer by item asset
        /// </summary>
        /// <param name="itemId">Item identifier</param>
        /// <returns>List of answer</returns>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public List<RiskAnswerInfo> ListAnswer(int itemId)
        {
            return this.moduleAnswer.ListbyItem(itemId);
        }

        /// <summary>
        /// Gets the answers by item.
        /// </summary>
        /// <param name="itemId">
        /// Item identifier.
        /// </param>
        /// <param name="statusId">
        /// The status identifier.
        /// </param>
        /// <returns>List of answers</returns>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public List<RiskAnswerInfo> ListAnswer(int itemId, int statusId)
        {
            return this.moduleAnswer.ListbyItem(itemId, statusId);
        }

        /// <summary>
        /// Evaluate the risk level by answers
        /// </summary>
        /// <param name="answers">List of answers</param>
        /// <param name="statusId">
        /// The status identifier.
        /// </param>
        /// <returns>
        /// The risk level
        /// </returns>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public RiskLevel EvaluateRiskLevel(List<RiskAnswerInfo> answers, int statusId)
        {
            RiskLevel result = RiskLevel.NoData;
            // The thresholds and the question scores both come from the records for this statusId,
            // so the answers must belong to that same status.
            RiskInfo risk = this.moduleRisk.GetbyStatus(statusId);
            List<RiskQuestionInfo> questions = this.moduleQuestion.ListbyStatus(statusId);
            int sumatory = 0;
            // Every answer must match a question listed for statusId. An unmatched QuestionId
            // makes Find return null, and the dereference throws. The chosen score must also have
            // a value, because Score.Value throws when it is empty. Scores are written back onto
            // the caller's answer objects, but nothing is saved here.
            foreach (RiskAnswerInfo answer in answers)
            {
                if (answer.Response == 1)
                {
                    answer.Score = questions.Find(x => x.Id == answer.QuestionId).PositiveScore;
                    sumatory += answer.Score.Value;
                }
                else
                {
                    answer.Score = questions.Find(x => x.Id == answer.QuestionId).NegativeScore;
                    sumatory += answer.Score.Value;
                }
            }

            // The bands use strict comparisons, so both bounds belong to Medium. With LowRange 10
            // and HighRange 20, a sum of 9 is Low, 10 and 20 are Medium, and 21 is High. An empty
            // answer list sums to 0, which is Low whenever LowRange is above 0. A risk record must
            // exist for statusId, because its ranges are read here.
            if (sumatory < risk.LowRange)
                result = RiskLevel.Low;
            else
            {
                if (sumatory > risk.HighRange)
                    result = RiskLevel.High;
                else
                    result = RiskLevel.Medium;
            }

            return result;
        }

        /// <summary>
        /// Save the valuated answer
        /// </summary>
        /// <param name="answers">List of answers</param>
        /// <param name="statusId">
        /// The status identifier.
        /// </param>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public void SaveAnswers(List<RiskAnswerInfo> answers, int statusId)
        {
            // One timestamp is taken before the loop, so every answer in the batch gets the same
            // Date.
            DateTime now = DateTime.Now;
            List<RiskQuestionInfo> questions = this.moduleQuestion.ListbyStatus(statusId);

            // Each answer is scored against the question list for statusId. A QuestionId missing
            // from that list makes Find return null and throw. By then, the answers earlier in the
            // loop have already been passed to Add.
            foreach (RiskAnswerInfo answer in answers)
            {
                if (answer.Response == 1)
                    answer.Score = questions.Find(x => x.Id == answer.QuestionId).PositiveScore;
                else
                    answer.Score = questions.Find(x => x.Id == answer.QuestionId).NegativeScore;
                answer.Date = now;
                // The user is set on every answer from the current user, replacing any UserId the
                // caller supplied.
                answer.UserId = Generic.GetCurrentUser();
                this.moduleAnswer.Add(answer);
            }
        }

        /// <summary>
        /// List Riks by Model
        /// </summary>
        /// <param name="modelId">Model identifier</param>
        /// <returns>List of Risk info</returns>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Risks.List")]
        public List<RiskInfo> ListbyModel(int modelId)
        {
            return this.moduleRisk.ListbyModel(modelId);
        }

        /// <summary>
        /// Verifies if an item has a pending risk to evaluate
        /// </summary>
        /// <param name="itemId">
        /// Item identifier.
        /// </param>
        /// <param name="statusId">
        /// The status identifier.
        /// </param>
        /// <returns>
        /// Has pending status
        /// </returns>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public bool HasPendingRisk(int itemId, int statusId)
        {
            bool result = false;
            List<RiskQuestionInfo> questions = this.moduleQuestion.ListbyStatus(statusId);
            // With no questions for the status, the method returns false without loading any
            // answers.
            if (questions.Count > 0)
            {
                List<RiskAnswerInfo> answers = this.moduleAnswer.ListbyItem(itemId, statusId);
                foreach (RiskQuestionInfo question in questions)
                {
                    // The result becomes true as soon as one question of the status has no answer
                    // for the item, and it stays true. Several answers to the same question count
                    // as one.
                    result = result || !answers.Exists(x => x.QuestionId == question.Id);
                }
            }

            return result;
        }

        /// <summary>
        /// Has risk
        /// </summary>
        /// <param name="statusId">The status identifier.</param>
        /// <returns>
        /// Has Risk
        /// </returns>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public bool HasRisk(int statusId)
        {
            var questions = this.moduleQuestion.ListbyStatus(statusId);
            // A status counts as having a risk only when at least one question is listed for it.
            // The risk record itself is not looked up.
            return questions.Count > 0;
        }
        #endregion Business
    }
}
