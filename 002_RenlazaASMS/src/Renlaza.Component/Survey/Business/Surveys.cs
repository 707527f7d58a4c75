/*
 * Stores surveys, their respondents and each respondent's answers through Entity Framework,
 * opening a new SurveyContext for each call. Respondents are looked up with Find by token, so the
 * token is their key, and answers link to a respondent only through that token. AddResponse checks
 * every answer against the questions of the respondent's survey before it replaces the stored
 * answers. GetByRespondent and GetByToken return null for an unknown token.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Renlaza.Component.Survey.Data;
using Renlaza.Component.Survey.Entities;
using Renlaza.Component.Survey.Interfaces;

namespace Renlaza.Component.Survey.Business
{
    /// <summary>
    /// Encuestas, encuestados y respuestas guardados en la base de datos.
    /// </summary>
    public class Surveys : ISurvey
    {
        /// <summary>
        /// Configuración de la base de datos
        /// </summary>
        private readonly DbConfigurationInfo configuration;

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="Surveys"/>.
        /// </summary>
        /// <param name="configuration">Configuración de la base de datos</param>
        public Surveys(DbConfigurationInfo configuration)
        {
            this.configuration = configuration;
        }

        /// <inheritdoc />
        public void Create(SurveyInfo item)
        {
            using (var db = new SurveyContext(configuration))
            {
                db.Surveys.Add(item);
                db.SaveChanges();
            }
        }

        /// <inheritdoc />
        public void Update(SurveyInfo item)
        {
            using (var db = new SurveyContext(configuration))
            {
                // The received item is attached and marked modified, so every column is written
                // from it except CreatedBy and ProjectId, which keep their stored values. The item
                // must carry the Id of a stored survey.
                var entry = db.Entry(item);
                entry.State = EntityState.Modified;
                entry.Property(x => x.CreatedBy).IsModified = false;
                entry.Property(x => x.ProjectId).IsModified = false;
                db.SaveChanges();
            }
        }

        /// <inheritdoc />
        public SurveyInfo Get(int id)
        {
            using (var db = new SurveyContext(configuration))
            {
                // Returns null when no survey has that id.
                return db.Surveys.Find(id);
            }
        }

        /// <inheritdoc />
        public void Activate(int id)
        {
            // Both status changes go through SetStatus, which does nothing for an unknown id.
            SetStatus(id, SurveyStatusCode.Active);
        }

        /// <inheritdoc />
        public void Deactivate(int id, string reason)
        {
            SetStatus(id, SurveyStatusCode.Inactive);
        }

        /// <inheritdoc />
        public List<SurveyUserInfo> GetRespondents(int surveyId)
        {
            using (var db = new SurveyContext(configuration))
            {
                return db.Respondents.Where(x => x.SurveyId == surveyId).ToList();
            }
        }

        /// <inheritdoc />
        public void AddRespondent(SurveyUserInfo respondent)
        {
            using (var db = new SurveyContext(configuration))
            {
                db.Respondents.Add(respondent);
                db.SaveChanges();
            }
        }

        /// <inheritdoc />
        public SurveyUserInfo UpdateRespondent(SurveyUserInfo respondent)
        {
            using (var db = new SurveyContext(configuration))
            {
                // The whole respondent is written as received, so a property left unset overwrites
                // the stored value. The same instance is returned.
                db.Entry(respondent).State = EntityState.Modified;
                db.SaveChanges();
            }
            return respondent;
        }

        /// <inheritdoc />
        public void DeleteRespondent(int surveyId, string token)
        {
            using (var db = new SurveyContext(configuration))
            {
                // Removes the respondent and its answers in one SaveChanges. Answers are matched
                // by token alone.
                db.Respondents.RemoveRange(db.Respondents.Where(x => x.SurveyId == surveyId && x.Token == token));
                db.Answers.RemoveRange(db.Answers.Where(x => x.Token == token));
                db.SaveChanges();
            }
        }

        /// <inheritdoc />
        public void AddResponse(SurveyResponseInfo item, out Dictionary<int, List<string>> errors)
        {
            // Maps a question id to its error messages. Key 0 is used only when the respondent is
            // missing, and the dictionary is empty on success.
            errors = new Dictionary<int, List<string>>();
            // A null answer list counts as empty, which passes the checks and clears the
            // respondent's stored answers.
            var answers = item.Answers ?? new List<AnswersInfo>();
            using (var db = new SurveyContext(configuration))
            {
                var respondent = db.Respondents.Find(item.Token);
                if (respondent == null)
                {
                    errors.Add(0, new List<string> { "El encuestado no existe." });
                    return;
                }

                // Loads the survey's questions and their choices once, so each answer is checked
                // in memory.
                var questions = db.Questions.Include(x => x.ResponseChoices).Where(x => x.SurveyId == respondent.SurveyId).ToList();
                foreach (var answer in answers)
                {
                    var question = questions.Find(x => x.Id == answer.QuestionId);
                    string error = null;
                    if (question == null)
                    {
                        error = "La pregunta no pertenece a la encuesta.";
                    }
                    else if (answer.ResponseChoiceId.HasValue && !question.ResponseChoices.Exists(x => x.Id == answer.ResponseChoiceId.Value))
                    {
                        // A choice id must belong to the answered question. An answer without a
                        // choice id is not checked against the choices.
                        error = "La opción no pertenece a la pregunta.";
                    }

                    // Messages collect per question. Example: answers to questions 5 and 9, where
                    // 9 is not in the survey, give errors {9: ["La pregunta no pertenece a la
                    // encuesta."]}, and nothing is saved. Several bad answers to one question add
                    // several messages under its id.
                    if (error != null)
                    {
                        if (!errors.ContainsKey(answer.QuestionId))
                        {
                            errors.Add(answer.QuestionId, new List<string>());
                        }
                        errors[answer.QuestionId].Add(error);
                    }
                }

                if (errors.Count == 0)
                {
                    // Saving is all or nothing. Only when there are no errors are the token's
                    // previous answers removed and the new ones inserted, so a response replaces
                    // the earlier one instead of adding to it.
                    db.Answers.RemoveRange(db.Answers.Where(x => x.Token == item.Token));
                    db.Answers.AddRange(answers.Select(x => new AnswerData
                    {
                        Token = item.Token,
                        QuestionId = x.QuestionId,
                        ResponseValue = x.ResponseValue,
                        ResponseChoiceId = x.ResponseChoiceId
                    }));
                    db.SaveChanges();
                }
            }
        }

        /// <inheritdoc />
        public SurveyResponseInfo GetByRespondent(string token)
        {
            using (var db = new SurveyContext(configuration))
            {
                // An unknown token gives null, while a known respondent with no answers gives an
                // empty list.
                if (db.Respondents.Find(token) == null)
                {
                    return null;
                }

                // ToList runs the query before the projection, so the AnswersInfo objects are
                // built in memory. Ordering by Id returns the answers in insertion order.
                return new SurveyResponseInfo
                {
                    Token = token,
                    Answers = db.Answers.Where(x => x.Token == token).OrderBy(x => x.Id).ToList()
                        .Select(x => new AnswersInfo { QuestionId = x.QuestionId, ResponseValue = x.ResponseValue, ResponseChoiceId = x.ResponseChoiceId })
                        .ToList()
                };
            }
        }

        /// <inheritdoc />
        public SurveyInfo GetByToken(string token)
        {
            using (var db = new SurveyContext(configuration))
            {
                var respondent = db.Respondents.Find(token);
                // Null when the token is unknown. Otherwise it returns the respondent's survey, or
                // null if Find finds no survey with that id.
                return respondent == null ? null : db.Surveys.Find(respondent.SurveyId);
            }
        }

        /// <summary>
        /// Cambia el estado de una encuesta.
        /// </summary>
        /// <param name="id">Identificador de la encuesta</param>
        /// <param name="status">Estado</param>
        private void SetStatus(int id, SurveyStatusCode status)
        {
            using (var db = new SurveyContext(configuration))
            {
                var item = db.Surveys.Find(id);
                if (item != null)
                {
                    // Only the status of the tracked survey changes, so its other columns are left
                    // as stored.
                    item.StatusCode = status;
                    db.SaveChanges();
                }
            }
        }
    }
}
