/*
 * Bridges survey configurations kept in this application's own store with survey definitions,
 * questions, respondents and answers held by a separate survey component, plus schedules and users
 * from other modules. Writes keep the order survey component first, schedule next, configuration
 * row last, so the row is saved with the ids the other two produced. Reads load a configuration
 * and overlay the live title and active status from the component. Respondent-facing calls work
 * from a GUID token, which ties a survey data row, a component respondent and rule evaluation for
 * the owning item together. Every dependency is lazy, so nothing is built until a method first
 * touches it.
 */
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Data.Access;
using Renlaza.Common.Entities;
using Renlaza.Common.Interfaces;
using Renlaza.Component.Survey.Entities;
using Renlaza.Component.Survey.Interfaces;
using Renlaza.Component.Util;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using ISurvey = Renlaza.ASMS.Interfaces.ISurvey;
using IQuestion = Renlaza.Component.Survey.Interfaces.IQuestion;
using QuestionInfo = Renlaza.Component.Survey.Entities.QuestionInfo;
using SurveyInfo = Renlaza.Component.Survey.Entities.SurveyInfo;
using IUser = Renlaza.ASMS.Interfaces.IUser;
using UserInfo = Renlaza.ASMS.Entities.UserInfo;

namespace Renlaza.ASMS.Business.Rules
{
    /// <summary>
    /// survey rules module
    /// </summary>
    public class Survey : ISurvey
    {
        /// <summary>
        /// Receives the data access objects, the schedule and user modules and the container as
        /// lazies from the caller; the two survey component modules are built by field initializers
        /// instead.
        /// </summary>
        public Survey(BaseContext _context
            , Lazy<SurveyConfigDAO> _lazyModuleConfig
            , Lazy<SurveyDataDAO> _lazyModuleData
            , Lazy<ISchedule> _lazyModuleSchedule
            , Lazy<IUser> _lazyModuleUser
            , IUnityContainer _Container)
        {
            // Only stores the arguments; no dependency is resolved here, so building the rules
            // object does not touch any store.
            context = _context;
            lazyModuleConfig = _lazyModuleConfig;
            lazyModuleData = _lazyModuleData;
            lazyModuleSchedule = _lazyModuleSchedule;
            lazyModuleUser = _lazyModuleUser;
            Container = _Container;
        }

        /// <summary>
        /// lazy survey config module
        /// </summary>
        private readonly Lazy<SurveyConfigDAO> lazyModuleConfig;

        /// <summary>
        /// lazy survey data module
        /// </summary>
        private readonly Lazy<SurveyDataDAO> lazyModuleData;

        /// <summary>
        /// lazy schedule module
        /// </summary>
        private readonly Lazy<ISchedule> lazyModuleSchedule;

        /// <summary>
        /// lazy user module
        /// </summary>
        private readonly Lazy<IUser> lazyModuleUser;

        /// <summary>
        /// survey config module
        /// </summary>
        private SurveyConfigDAO moduleConfig => lazyModuleConfig.Value;

        /// <summary>
        /// survey data module
        /// </summary>
        private SurveyDataDAO moduleData => lazyModuleData.Value;

        /// <summary>
        /// Survey module
        /// </summary>
        private Component.Survey.Interfaces.ISurvey moduleSurvey => lazyModuleSurvey.Value;

        /// <summary>
        /// Questions module
        /// </summary>
        private IQuestion moduleQuestion => lazyModuleQuestion.Value;

        /// <summary>
        /// lazy Survey module
        /// </summary>
        private readonly Lazy<Component.Survey.Interfaces.ISurvey> lazyModuleSurvey = new Lazy<Component.Survey.Interfaces.ISurvey>(() => {
            // Runs once, on first use of moduleSurvey, and builds its own factory from the current
            // data provider's connection string, schema and provider name; with the default Lazy
            // mode concurrent first callers share the single result.
            return new SurveyFactory(new DbConfigurationInfo()
            {
                ConnectionString = DataFactory.GetProvider().ConnectionString,
                Schema = DataFactory.GetProvider().Schema,
                Provider = DataFactory.GetProvider().ProviderName
            }, new ErrorLogManager("Survey")).Survey;
        });

        /// <summary>
        /// lazy Questions module
        /// </summary>
        private readonly Lazy<IQuestion> lazyModuleQuestion = new Lazy<IQuestion>(() => {
            // Builds a second, separate factory for the question module on first use of
            // moduleQuestion, with the same provider settings as the survey module.
            return new SurveyFactory(new DbConfigurationInfo()
            {
                ConnectionString = DataFactory.GetProvider().ConnectionString,
                Schema = DataFactory.GetProvider().Schema,
                Provider = DataFactory.GetProvider().ProviderName
            }, new ErrorLogManager("Survey")).Question;
        });

        /// <summary>
        /// schedule module
        /// </summary>
        private ISchedule moduleSchedule => lazyModuleSchedule.Value;

        /// <summary>
        /// user module
        /// </summary>
        private IUser moduleUser => lazyModuleUser.Value;

        /// <summary>
        /// unit of work
        /// </summary>
        private readonly BaseContext context;

        /// <summary>
        /// The unit container
        /// </summary>
        private readonly IUnityContainer Container;

        /// <inheritdoc />
        [ExceptionCallHandler()]
        [PrincipalPermission(System.Security.Permissions.SecurityAction.Demand, Role = "Surveys.Add")]
        public void Add(SurveyConfigInfo item)
        {
            // The current user overwrites any ModifiedBy sent by the caller, and is copied into
            // the component entity below.
            item.ModifiedBy = Generic.GetCurrentUser();
            // The component survey gets a fixed application id, and the configuration's ModelId
            // becomes the component's CategoryId.
            var surveyEntity = new SurveyInfo()
            {
                ApplicationId = 13,
                Name = item.Name,
                Title = item.Title,
                Description = item.Description,
                ModifiedBy = item.ModifiedBy,
                CategoryId = item.ModelId,
                ProjectId = item.ProjectId
            };
            // CreatedBy is filled only when a current user was found; otherwise it keeps the
            // entity's default.
            if(surveyEntity.ModifiedBy.HasValue)
            {
                surveyEntity.CreatedBy = surveyEntity.ModifiedBy.Value;
            }
            if (item.IsActive) {
                surveyEntity.StatusCode = SurveyStatusCode.Active;
            }
            else {
                surveyEntity.StatusCode = SurveyStatusCode.Inactive;
            }
            // Active status is captured before Create so the matching Activate or Deactivate call
            // can follow once the entity has its id.
            var isActive = surveyEntity.StatusCode == SurveyStatusCode.Active;
            // surveyEntity.Id is read only after this call, so activation, deactivation and the
            // configuration's SurveyId all use whatever id Create leaves on the entity.
            moduleSurvey.Create(surveyEntity);
            if (isActive)
            {
                moduleSurvey.Activate(surveyEntity.Id);
            }
            else
            {
                moduleSurvey.Deactivate(surveyEntity.Id, "by the user");
            }
            item.SurveyId = surveyEntity.Id;
            // The schedule is optional; when given, its name, description, task id and application
            // are forced to fixed values before it is created.
            if (item.Schedule != null)
            {
                item.Schedule.Name = "Survey Schedule";
                item.Schedule.Description = "";
                item.Schedule.TaskId = 13008;
                item.Schedule.ApplicationId = ApplicationCode.SurveyManager;
                // The created schedule replaces the caller's object; if Create returns null,
                // ScheduleId stays unset and the configuration is saved without a schedule.
                item.Schedule = moduleSchedule.Create(item.Schedule);
                if (item.Schedule != null)
                {
                    item.ScheduleId = item.Schedule.Id;
                }
            }
            // Saved last, so the row carries both the SurveyId and the ScheduleId produced above.
            moduleConfig.Add(item);
        }

        /// <inheritdoc />
        [ExceptionCallHandler()]
        [PrincipalPermission(System.Security.Permissions.SecurityAction.Demand, Role = "Surveys.GetObject")]
        public SurveyConfigInfo GetObject(int id)
        {
            // Returns null when no configuration has this id; the schedule and survey lookups are
            // skipped in that case.
            SurveyConfigInfo item = null;
            item = moduleConfig.GetObject(id);
            if (item != null)
            {
                if (item.ScheduleId.HasValue)
                {
                    // Fills Schedule from the schedule module only when the row has a ScheduleId.
                    item.Schedule = moduleSchedule.Get(item.ScheduleId.Value);
                }
                if (item.SurveyId.HasValue)
                {
                    // The component's title and status win over whatever the configuration store
                    // returned, so IsActive reflects the survey's actual StatusCode.
                    var surveyEntity = moduleSurvey.Get(item.SurveyId.Value);                   
                    item.Title = surveyEntity.Title;
                    item.IsActive = surveyEntity.StatusCode == SurveyStatusCode.Active;
                }
            }
            return item;
        }

        /// <inheritdoc />
        [ExceptionCallHandler()]
        public SurveyConfigInfo GetbySchedule(int scheduleId)
        {
            // Same overlay as GetObject for Title and IsActive, but the Schedule object itself is
            // not loaded.
            var item = moduleConfig.GetbySchedule(scheduleId);
            if(item != null)
            {
                if (item.SurveyId.HasValue)
                {
                    var surveyEntity = moduleSurvey.Get(item.SurveyId.Value);
                    item.Title = surveyEntity.Title;
                    item.IsActive = surveyEntity.StatusCode == SurveyStatusCode.Active;
                }
            }
            return item;
        }

        /// <inheritdoc />
        [ExceptionCallHandler()]
        public List<SurveyUserInfo> GetRespondents(int surveyId)
        {
            // Passes straight through; surveyId here is the component survey id, not a
            // configuration id.
            return moduleSurvey.GetRespondents(surveyId);
        }

        /// <inheritdoc />
        [ExceptionCallHandler()]
        public SurveyUserInfo UpdateRespondent(SurveyUserInfo respondent)
        {
            // Passes the respondent to the component and returns what it returns.
            return moduleSurvey.UpdateRespondent(respondent);
        }

        /// <inheritdoc />
        [ExceptionCallHandler()]
        [PrincipalPermission(System.Security.Permissions.SecurityAction.Demand, Role = "Surveys.Update")]
        public void Update(SurveyConfigInfo item)
        {
            // The current user overwrites ModifiedBy, as in Add.
            item.ModifiedBy = Generic.GetCurrentUser();
            // When a schedule is sent, it gets the same fixed name, description, task id and
            // application as in Add before being saved.
            if (item.Schedule != null)
            {
                item.Schedule.Name = "Survey Schedule";
                item.Schedule.Description = "";
                item.Schedule.TaskId = 13008;
                item.Schedule.ApplicationId = ApplicationCode.SurveyManager;
                // A positive Id means the schedule already exists and is updated in place; zero or
                // negative means a new one is created, and its id is stored only when Create
                // returns a schedule.
                if (item.Schedule.Id > 0)
                {
                    item.ScheduleId = item.Schedule.Id;
                    moduleSchedule.Update(item.Schedule);
                }
                else
                {
                    var schedule = moduleSchedule.Create(item.Schedule);
                    if (schedule != null)
                    {
                        item.ScheduleId = schedule.Id;
                    }
                }
            }
            // Rebuilt from the configuration's fields and then sent as an update or a create
            // depending on whether SurveyId is set.
            var surveyEntity = new SurveyInfo()
            {
                ApplicationId = 13,
                Name = item.Name,
                Title = item.Title,
                Description = item.Description,
                ModifiedBy = item.ModifiedBy,
                CategoryId = item.ModelId
            };
            if (item.IsActive)
            {
                surveyEntity.StatusCode = SurveyStatusCode.Active;
            }
            else
            {
                surveyEntity.StatusCode = SurveyStatusCode.Inactive;
            }
            var isActive = surveyEntity.StatusCode == SurveyStatusCode.Active;
            // A configuration without a SurveyId gets a component survey created now and linked
            // through SurveyId, so Update can also repair a row that never had one.
            if (item.SurveyId.HasValue)
            {
                surveyEntity.Id = item.SurveyId.Value;
                moduleSurvey.Update(surveyEntity);
            }
            else
            {
                moduleSurvey.Create(surveyEntity);
                item.SurveyId = surveyEntity.Id;
            }
            // Activation state is pushed on every update, whether or not it changed.
            if (isActive)
            {
                moduleSurvey.Activate(surveyEntity.Id);
            }
            else
            {
                moduleSurvey.Deactivate(surveyEntity.Id, "by the user");
            }
            // The configuration row is written after the survey and schedule so it stores their
            // final ids.
            moduleConfig.Update(item);
        }

        /// <inheritdoc />
        [ExceptionCallHandler()]
        [PrincipalPermission(System.Security.Permissions.SecurityAction.Demand, Role = "Surveys.Delete")]
        public void Delete(int id)
        {
            // The schedule id is read from the row before the row is removed, because it cannot be
            // looked up afterwards.
            var item = moduleConfig.GetObject(id);
            int? scheduleId = null;
            if (item != null)
            {
                scheduleId = item.ScheduleId;
                moduleConfig.Delete(item);
            }
            // The schedule is deleted after the configuration; with an unknown id both steps are
            // skipped and nothing happens.
            if (scheduleId.HasValue)
            {
                moduleSchedule.Delete(scheduleId.Value);
            }
        }

        /// <inheritdoc />
        [ExceptionCallHandler()]
        [PrincipalPermission(System.Security.Permissions.SecurityAction.Demand, Role = "Surveys.List")]
        public List<SurveyConfigInfo> ListbyModel(RenlazaType type, int modelId)
        {
            // Returns the data access result unchanged, without the title and status overlay
            // GetObject applies.
            return moduleConfig.ListbyModel(type, modelId);
        }

        /// <inheritdoc />
        [ExceptionCallHandler()]
        public List<SearchField> ListSearchFieldbyModel(int modelId, RenlazaType type, InterfaceType interfaceType = InterfaceType.Search)
        {            
            // Builds one search field per question across every survey configured for the model,
            // so a model with two surveys of three questions each yields six fields.
            var list = new List<SearchField>();
            var items = moduleConfig.ListbyModel(type, modelId);
            foreach (var item in items)
            {
                if (item.SurveyId.HasValue)
                {
                    // Configurations without a SurveyId add no fields.
                    var questions = moduleQuestion.List(item.SurveyId.Value);
                    foreach (var question in questions)
                    {
                        var field = new SearchField();
                        field.Id = question.Id;
                        field.Name = question.Title;
                        // Only five question types get a field type, with single and multiple
                        // selection both mapped to a list; any other type leaves Type at its
                        // default value.
                        switch (question.QuestionTypeCode)
                        {
                            case Component.Survey.Entities.QuestionTypeCode.FreeNumberQuestion:
                                field.Type = FieldType.Numeric;
                                break;
                            case Component.Survey.Entities.QuestionTypeCode.FreeShortAnswerQuestion:
                                field.Type = FieldType.ShortText;
                                break;
                            case Component.Survey.Entities.QuestionTypeCode.YesNoQuestion:
                                field.Type = FieldType.CheckBox;
                                break;
                            case Component.Survey.Entities.QuestionTypeCode.SingleSelectionQuestion:
                            case Component.Survey.Entities.QuestionTypeCode.MultipleSelectionQuestion:
                                field.Type = FieldType.List;
                                break;
                        }                        
                        list.Add(field);
                    }
                }
            }
            // Fills each field's Member expression from the Type chosen above.
            ProcessSearch(list);
            return list;
        }

        /// <summary>
        /// Processes the search.
        /// </summary>
        /// <param name="list">The list.</param>
        private void ProcessSearch(List<SearchField> list)
        {
            // Builds an accessor expression from the field type and id, for example a CheckBox
            // with Id 42 gets "GetBool(42)" and a List with Id 7 gets "GetInt(7)".
            foreach (var item in list)
            {
                // Types not named in this switch leave Member untouched.
                switch (item.Type)
                {
                    case FieldType.CheckBox:
                        item.Member = "GetBool(" + item.Id.ToString() + ")";
                        break;
                    case FieldType.Datetime:
                        item.Member = "GetDate(" + item.Id.ToString() + ")";
                        break;
                    case FieldType.Decimal:
                        item.Member = "GetFloat(" + item.Id.ToString() + ")";
                        break;
                    case FieldType.ShortText:
                    case FieldType.LongText:
                    case FieldType.File:
                        item.Member = "GetString(" + item.Id.ToString() + ")";
                        break;
                    case FieldType.List:
                    case FieldType.Numeric:
                    case FieldType.Recursive:
                    case FieldType.List2:
                    case FieldType.CatalogList:
                    case FieldType.CatalogTree:
                        item.Member = "GetInt(" + item.Id.ToString() + ")";
                        break;      
                }
            }
        }

        /// <inheritdoc />
        [ExceptionCallHandler()]
        public List<SearchValue> ListSearchValues(int questionId)
        {
            // Returns an empty list when the question is missing or has no response choices, never
            // null.
            var list = new List<SearchValue>();
            var item = moduleQuestion.Get(questionId);
            if(item != null && item.ResponseChoices != null)
            {
                // Each response choice becomes a value whose Id is the choice id as text and whose
                // Name is the choice text.
                list = item.ResponseChoices.Select(x => new SearchValue()
                {
                    Id = x.Id.ToString(),
                    Name = x.Text
                }).ToList();
            }
            return list;
        }

        /// <inheritdoc />
        [ExceptionCallHandler()]
        [PrincipalPermission(System.Security.Permissions.SecurityAction.Demand, Role = "Surveys.List")]
        public List<SurveyConfigInfo> ListbyProject(RenlazaType type, int projectId)
        {
            // Returns the data access result unchanged.
            return moduleConfig.ListbyProject(type, projectId);
        }

        /// <inheritdoc />
        [ExceptionCallHandler()]
        public void DeleteQuestion(int questionId)
        {
            // Passes straight through to the question module.
            moduleQuestion.Delete(questionId);
        }

        /// <inheritdoc />
        [ExceptionCallHandler()]
        public QuestionInfo GetQuestion(int id)
        {
            return moduleQuestion.Get(id);
        }

        /// <inheritdoc />
        [ExceptionCallHandler()]
        public void AddQuestion(QuestionInfo item)
        {
            // CreatedBy mirrors ModifiedBy when one is supplied; the current user is not looked up
            // here, unlike Add.
            if(item.ModifiedBy.HasValue)
            {
                item.CreatedBy = item.ModifiedBy.Value;
            }
            moduleQuestion.Create(item);
        }

        /// <inheritdoc />
        [ExceptionCallHandler()]
        public void UpdateQuestion(QuestionInfo item)
        {
            // Passes the question unchanged to the question module.
            moduleQuestion.Update(item);
        }

        /// <inheritdoc />
        public string AddbyItem(RenlazaType type, int itemId, int? modelId, int? stateId)
        {
            // Returns null when no stateId is given, when no data row exists and no modelId is
            // given, or when no configuration of the model starts at this state with a linked
            // survey.
            string token = null;
            if (stateId.HasValue)
            {
                // An existing survey data row for the same item, type and state is reused, so
                // repeat calls return the same token instead of creating another respondent.
                var data = moduleData.GetbyState(itemId, type, stateId.Value);
                if (data != null)
                {
                    token = data.Token;
                }
                else
                {
                    if (modelId.HasValue)
                    {
                        var configs = moduleConfig.ListbyModel(type, modelId.Value);
                        foreach (var config in configs)
                        {
                            // Only configurations whose StartStatusId equals the item's current
                            // state qualify, and the break below stops after the first one, so at
                            // most one respondent is created per call.
                            if(config.StartStatusId == stateId.Value)
                            {
                                if(config.SurveyId.HasValue)
                                {
                                    // The item id goes into DataConcept as text and the item
                                    // type's numeric value into ConceptItemId.
                                    var user = new SurveyUserInfo()
                                    {
                                        ConceptItemId = (int)type,
                                        DataConcept = itemId.ToString(),
                                        IsInvitationSent = false,
                                        SurveyId = config.SurveyId.Value
                                    };
                                    token = Guid.NewGuid().ToString();
                                    user.Token = token;
                                    // This factory is built on the unit of work's own database
                                    // connection instead of the connection string used by the lazy
                                    // modules.
                                    new SurveyFactory(new DbConfigurationInfo() { Connection = context.Database.Connection, Schema = DataFactory.GetProvider().Schema }, new ErrorLogManager("Survey")).Survey.AddRespondent(user);
                                    data = new SurveyDataInfo();
                                    data.Type = type;
                                    data.ItemId = itemId;
                                    // The data row stores the configuration id, while the
                                    // respondent above stores the component survey id.
                                    data.SurveyId = config.Id;
                                    data.Token = user.Token;
                                    data.StatusId = stateId.Value;
                                    moduleData.Add(data);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return token;
        }

        /// <inheritdoc />
        [ExceptionCallHandler()]
        public void AddResponse(SurveyResponseInfo item)
        {
            // The component reports validation messages through the out dictionary, keyed by an
            // int; any message becomes a thrown ArgumentException.
            Dictionary<int, List<string>> errors = new Dictionary<int, List<string>>();
            moduleSurvey.AddResponse(item, out errors);            
            if (errors != null && errors.Count > 0)
            {
                // All messages are flattened into one text, so errors {1: ["a", "b"], 2: null}
                // give "a; b"; null lists contribute nothing.
                throw new ArgumentException(string.Join("; ", errors.SelectMany(e => e.Value ?? new List<string>())));
            }
        }

        /// <inheritdoc />
        [ExceptionCallHandler()]
        public List<AnswersInfo> ListAnswers(string token)
        {
            // An unknown token gives an empty list; a found survey's Answers is returned as the
            // component supplies it.
            var list = new List<AnswersInfo>();
            var survey = moduleSurvey.GetByRespondent(token);
            if(survey != null)
            {
                list = survey.Answers;
            }
            return list;
        }

        /// <inheritdoc />
        [ExceptionCallHandler()]
        public void EvaluateRules(string token)
        {
            // Runs nothing when the token has no data row or the row lacks an item id or type.
            var surveyData = moduleData.GetbyToken(token);
            if(surveyData != null)
            {
                if (surveyData.ItemId.HasValue)
                {
                    if (surveyData.Type.HasValue)
                    {
                        // The evaluator is resolved as a named registration whose name is the
                        // type's enum member name, then run against the item id from the data row.
                        var moduleEvaluable = Container.Resolve<IEvaluable>(surveyData.Type.Value.ToString());
                        moduleEvaluable.EvaluateRules(surveyData.ItemId.Value);
                    }                                        
                }
            }
        }

        /// <inheritdoc />
        [ExceptionCallHandler()]
        public List<FieldDataInfo> ListRulesAnswers(string token)
        {
            // Converts the respondent's answers into field values; answers whose question is not
            // in the survey's question list are dropped.
            var answers = new List<FieldDataInfo>();
            var survey = moduleSurvey.GetByToken(token);
            if(survey != null)
            {
                var questions = moduleQuestion.List(survey.Id);
                var data = moduleSurvey.GetByRespondent(token);
                if (data != null && data.Answers != null)
                {
                    foreach (var item in data.Answers)
                    {
                        var question = questions.Find(x => x.Id == item.QuestionId);
                        if (question != null)
                        {
                            var field = new FieldDataInfo();
                            field.FieldId = item.QuestionId;                            
                            // Question types outside this switch still add a field, with only
                            // FieldId set.
                            switch (question.QuestionTypeCode)
                            {
                                case Component.Survey.Entities.QuestionTypeCode.FreeNumberQuestion:
                                    // Free number answers parse as integers, so "12" gives 12
                                    // while "abc" or "3.5" give 0.
                                    var freeValue = 0;
                                    field.IntValue = 0;
                                    if (int.TryParse(item.ResponseValue, out freeValue))
                                    {
                                        field.IntValue = freeValue;
                                    }                                    
                                    break;                                
                                case Component.Survey.Entities.QuestionTypeCode.FreeShortAnswerQuestion:
                                    field.StringValue = item.ResponseValue;
                                    break;
                                case Component.Survey.Entities.QuestionTypeCode.YesNoQuestion:
                                    // True only when the response text is exactly "Si"; any other
                                    // value, including another casing, gives false.
                                    field.BoolValue = (item.ResponseValue == "Si");
                                    break;
                                case Component.Survey.Entities.QuestionTypeCode.SingleSelectionQuestion:
                                case Component.Survey.Entities.QuestionTypeCode.MultipleSelectionQuestion:
                                    // Selection answers store the chosen choice id, not its text.
                                    field.IntValue = item.ResponseChoiceId;
                                    break;
                            }
                            answers.Add(field);
                        }
                    }
                }
            }
            return answers;
        }

        /// <inheritdoc />
        public List<QuestionInfo> ListQuestions(int surveyId)
        {
            // Takes the component survey id directly, with no lookup or overlay.
            var list = moduleQuestion.List(surveyId);

            return list;
        }

        /// <inheritdoc />
        [ExceptionCallHandler()]
        public List<QuestionInfo> ListQuestions(string token)
        {
            // An unknown token gives an empty list rather than null.
            var list = new List<QuestionInfo>();
            var survey = moduleSurvey.GetByToken(token);
            if(survey != null)
            {
                list = moduleQuestion.List(survey.Id);
            }
            return list;
        }

        /// <inheritdoc />
        [ExceptionCallHandler()]
        public List<UserInfo> ListUsers(int surveyId)
        {            
            // surveyId is a configuration id; the component survey id is read from the
            // configuration before respondents are listed.
            var list = new List<UserInfo>();
            var config = moduleConfig.GetObject(surveyId);
            if(config != null)
            {
                if(config.SurveyId.HasValue)
                {
                    var respondents = moduleSurvey.GetRespondents(config.SurveyId.Value);
                    // Each respondent's DataConcept becomes a user id, with empty text mapped to
                    // 0, so "7", "" and "12" give [7, 0, 12]; non-numeric text makes int.Parse
                    // throw a FormatException.
                    int[] ids = new int[respondents.Count];
                    int index = 0;
                    foreach (var respondent in respondents)
                    {                        
                        ids[index] = string.IsNullOrEmpty(respondent.DataConcept) ? 0 : int.Parse(respondent.DataConcept);
                        index++;
                    }
                    
                    // Users are then fetched for those ids in one call.
                    list = moduleUser.ListbyIds(ids, false);
                }
            }
            return list;
        }

        /// <inheritdoc />
        [ExceptionCallHandler()]
        public List<UserInfo> SearchUsers(string filter, int surveyId, RenlazaType type, int projectId)
        {
            var list = new List<UserInfo>();            
            // As in ListUsers, surveyId is a configuration id and the respondents' ids are built
            // the same way.
            var config = moduleConfig.GetObject(surveyId);
            if (config != null)
            {
                if(config.SurveyId.HasValue)
                {
                    var respondents = moduleSurvey.GetRespondents(config.SurveyId.Value);
                    int[] ids = new int[respondents.Count];
                    int index = 0;
                    foreach (var respondent in respondents)
                    {
                        ids[index] = string.IsNullOrEmpty(respondent.DataConcept) ? 0 : int.Parse(respondent.DataConcept);
                        index++;
                    }
                    // The filter, the respondent ids, the type and the project are passed together
                    // to the user module's search.
                    list = moduleUser.SearchnoIds(filter, ids, false, type, projectId);
                }                
            }
            return list;
        }

        /// <inheritdoc />
        [ExceptionCallHandler()]
        public void AddUser(int surveyId, int userId, RenlazaType type)
        {
            // A configuration without a linked survey, or an unknown id, adds nothing.
            var config = moduleConfig.GetObject(surveyId);
            if (config != null)
            {
                if(config.SurveyId.HasValue)
                {
                    var respondent = new SurveyUserInfo();
                    respondent.ConceptItemId = (int)type;
                    // The user id is stored as text in DataConcept, which is the field ListUsers
                    // and DeleteUser read back.
                    respondent.DataConcept = userId.ToString();
                    respondent.IsInvitationSent = false;
                    respondent.SurveyId = config.SurveyId.Value;
                    // Each call mints a fresh GUID token for the new respondent.
                    respondent.Token = Guid.NewGuid().ToString();
                    moduleSurvey.AddRespondent(respondent);
                }
            }            
        }

        /// <inheritdoc />
        [ExceptionCallHandler()]
        public void DeleteUser(int surveyId, int userId)
        {
            var config = moduleConfig.GetObject(surveyId);
            if (config != null)
            {
                if (config.SurveyId.HasValue)
                {
                    // Matches on DataConcept text equal to the user id, and Find returns only the
                    // first match, so one call removes at most one respondent.
                    var respondent = moduleSurvey.GetRespondents(config.SurveyId.Value).Find(x => x.DataConcept == userId.ToString());
                    if (respondent != null)
                    {
                        // The respondent is deleted by its token within the linked component
                        // survey.
                        moduleSurvey.DeleteRespondent(config.SurveyId.Value, respondent.Token);                        
                    }
                }
            }
        }

        /// <inheritdoc />
        [ExceptionCallHandler()]
        public List<SurveyInfo> ListbyItem(int itemId, RenlazaType type)
        {
            var list = new List<SurveyInfo>();
            // Each survey data row recorded for the item yields one entry, looked up by its token,
            // so the result is as long as the data list.
            var surveyDataList = moduleData.ListbyItem(itemId, type);
            foreach (var item in surveyDataList)
            {
                list.Add(moduleSurvey.GetByToken(item.Token));
            }
            return list;
        }
    }
}
