/*
 * Declares the contract for surveys: configurations scoped by model or project, their questions,
 * responses, respondents and users. Several members key on a string token rather than an id:
 * listing questions, answers and rule answers, and evaluating rules. AddbyItem creates a survey
 * for an item and returns a string, the same type as that token.
 */
using Renlaza.ASMS.Entities;
using Renlaza.Component.Survey.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    public interface ISurvey
    {
        void Add(SurveyConfigInfo item);
        SurveyConfigInfo GetObject(int id);
        void Update(SurveyConfigInfo item);
        void Delete(int id);
        List<SurveyConfigInfo> ListbyModel(RenlazaType type, int modelId);
        List<SurveyConfigInfo> ListbyProject(RenlazaType type, int projectId);
        void AddQuestion(QuestionInfo item);
        void UpdateQuestion(QuestionInfo item);
        void DeleteQuestion(int questionId);
        QuestionInfo GetQuestion(int id);
        List<QuestionInfo> ListQuestions(string token);
        /// <summary>
        /// ListQuestions is overloaded to accept either the string token or the integer survey id.
        /// </summary>
        List<QuestionInfo> ListQuestions(int surveyId);
        void AddResponse(SurveyResponseInfo item);
        List<AnswersInfo> ListAnswers(string token);
        List<FieldDataInfo> ListRulesAnswers(string token);
        SurveyConfigInfo GetbySchedule(int scheduleId);
        List<SurveyUserInfo> GetRespondents(int surveyId);
        SurveyUserInfo UpdateRespondent(SurveyUserInfo respondent);
        /// <summary>
        /// modelId and stateId are nullable, so the item may be added without either.
        /// </summary>
        string AddbyItem(RenlazaType type, int itemId, int? modelId, int? stateId);
        List<UserInfo> ListUsers(int surveyId);
        List<UserInfo> SearchUsers(string filter, int surveyId, RenlazaType type, int projectId);
        void AddUser(int surveyId, int userId, RenlazaType type);
        void DeleteUser(int surveyId, int userId);
        /// <summary>
        /// interfaceType is optional and defaults to InterfaceType.Search when omitted.
        /// </summary>
        List<SearchField> ListSearchFieldbyModel(int modelId, RenlazaType type, InterfaceType interfaceType = InterfaceType.Search);
        List<SearchValue> ListSearchValues(int questionId);
        /// <summary>
        /// Takes only the token and returns nothing, so any rule results surface through other
        /// members.
        /// </summary>
        void EvaluateRules(string token);
        List<SurveyInfo> ListbyItem(int itemId, RenlazaType type);
    }
}
