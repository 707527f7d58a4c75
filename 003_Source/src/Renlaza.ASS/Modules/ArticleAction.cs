/*
 * Runs an action that either updates existing articles or creates a new article and links it to
 * the element given as context. ExecuteAction first derives the source element's id and
 * RenlazaType from the context object's runtime type name. It then reads typed values from the
 * string parameter dictionary and branches on the parsed action type. All saving and linking goes
 * through the IArticle module, which Initialize resolves lazily. Any exception raised inside the
 * action is passed to the shared exception handler and is not rethrown here.
 */
namespace Renlaza.ASS.Modules
{
    using Renlaza.ASMS.Entities;
    using Renlaza.ASS.Entities;
    using Renlaza.Common.Entities;
    using Renlaza.Common.Infraestructure;
    using Interfaces;
    using Microsoft.Practices.Unity;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Clase que se encarga de crear la acción automática para crear y actualizar artículos
    /// </summary>
    public class ArticleAction : RuleActionContext
    {
        #region Members
        /// <summary>
        /// Lazy
        /// </summary>
        private Lazy<IArticle> lazyModule;
        #endregion

        #region Properties
        /// <summary>
        /// Propiedad que permite acceder al módulo del artículo
        /// </summary>
        private IArticle module
        {
            // Reads the Lazy set by Initialize, so the IArticle instance is created on first use;
            // until Initialize has run, lazyModule is still null.
            get { return this.lazyModule.Value; }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Initialize
        /// </summary>
        protected override void Initialize()
        {
            // Resolves a Lazy wrapper from the container instead of IArticle itself, so the module
            // is not built until an action first touches it.
            this.lazyModule = this.Container.Resolve<Lazy<IArticle>>();
        }

        /// <summary>
        /// Método que realiza la acción
        /// </summary>
        /// <param name="context">Entidad asociada a la acción automática ejecutada</param>
        /// <param name="parameters">Parámetros que requiere la acción para ejecutarse</param>
        protected override void ExecuteAction(object context, Dictionary<string, string> parameters)
        {
            try
            {
                // Every value starts null or empty, and a parameter that is missing or fails to
                // parse leaves it that way. The update branches read null as "keep the existing
                // value", while the create branch stores it as is.
                int? articleId = null;
                int? projectId = null;
                int? stateId = null;
                int? groupId = null;
                int? responsibleId = null;
                int? reasonId = null;
                int? typeId = null;
                int? relationId = null;
                int? classId = null;
                string title = string.Empty;
                string description = string.Empty;
                string url = string.Empty;
                string content = string.Empty;
                string strId = string.Empty;
                bool? isReverse = null; 
                ActionType? actionTypeId = null;
                RenlazaType? renlazaType = null;
                List<FieldDataInfo> aditionals = new List<FieldDataInfo>();

                // The source element is recognised only by its runtime type name, and Id and Type
                // are read by reflection; for any other type, articleId and renlazaType stay null.
                Type type = context.GetType();
                #region Captura de parámetros
                if (type.Name == "ItemOpened")
                {
                    articleId = (int?)type.GetProperty("Id").GetValue(context, null);
                    renlazaType = (RenlazaType?)type.GetProperty("Type").GetValue(context, null);
                }
                else if (type.Name == "ArticleOpenedInfo")
                {
                    // No Type is read from an ArticleOpenedInfo context: the source is always
                    // taken to be an article.
                    articleId = (int)type.GetProperty("Id").GetValue(context, null);
                    renlazaType = (RenlazaType?)RenlazaType.Article;
                }
                else if (type.Name == "CIOpenedInfo")
                {
                    articleId = (int?)type.GetProperty("Id").GetValue(context, null);
                    renlazaType = (RenlazaType?)type.GetProperty("Type").GetValue(context, null);
                }

                int value;
                // TryParse keeps a key's value only when it is a valid integer, so "abc" for
                // stateId leaves stateId null instead of failing the action.
                if (parameters.ContainsKey("actionTypeId") && int.TryParse(parameters["actionTypeId"], out value))
                {
                    actionTypeId = (ActionType?)value;
                }
                if (parameters.ContainsKey("projectId") && int.TryParse(parameters["projectId"], out value))
                {
                    projectId = value;
                }
                if (parameters.ContainsKey("stateId") && int.TryParse(parameters["stateId"], out value))
                {
                    stateId = value;
                }
                if (parameters.ContainsKey("groupId") && int.TryParse(parameters["groupId"], out value))
                {
                    groupId = value;
                }
                if (parameters.ContainsKey("responsibleId") && int.TryParse(parameters["responsibleId"], out value))
                {
                    responsibleId = value;
                }
                if (parameters.ContainsKey("reasonId") && int.TryParse(parameters["reasonId"], out value))
                {
                    reasonId = value;
                }
                // The modelId parameter is stored in typeId, which is both the TypeId of a created
                // article and the filter that picks which related articles get updated.
                if (parameters.ContainsKey("modelId") && int.TryParse(parameters["modelId"], out value))
                {
                    typeId = value;
                }
                if (parameters.ContainsKey("relationId") && int.TryParse(parameters["relationId"], out value))
                {
                    relationId = value;
                }
                // bool.TryParse accepts "true" or "false" in any letter case; any other text
                // leaves isReverse null.
                if (parameters.ContainsKey("isReverse") && bool.TryParse(parameters["isReverse"], out bool valueisReverse))
                {
                    isReverse = valueisReverse;
                }

                if (parameters.ContainsKey("classId") && int.TryParse(parameters["classId"], out value))
                {
                    classId = value;
                }
                // Text values are passed through Generic.ReplaceText together with the context
                // object before they are stored on a new article.
                if (parameters.ContainsKey("title"))
                {
                    title = Generic.ReplaceText(context, parameters["title"]);
                }
                if (parameters.ContainsKey("description"))
                {
                    description = Generic.ReplaceText(context, parameters["description"]);
                }
                if (parameters.ContainsKey("url"))
                {
                    url = Generic.ReplaceText(context, parameters["url"]);
                }
                if (parameters.ContainsKey("content"))
                {
                    content = Generic.ReplaceText(context, parameters["content"]);
                }
                if (parameters.ContainsKey("strId"))
                {
                    strId = Generic.ReplaceText(context, parameters["strId"]);
                }
                #endregion

                #region Parametrización de adicionales
                // Without an aditionals key the list stays empty, and that empty list is still
                // assigned to Additionals in every update and create branch below.
                if (parameters.ContainsKey("aditionals"))
                {
                    aditionals = JsonSerializer.Deserialize<List<FieldDataInfo>>(parameters["aditionals"]);
                    foreach (FieldDataInfo item in aditionals)
                    {
                        // Only date-type fields are adjusted. ToLocalTime leaves a Local value
                        // unchanged and treats Utc or Unspecified as UTC, so 12:00 Unspecified
                        // becomes 07:00 on a server at UTC-5.
                        if (item.FieldType == FieldType.Date || item.FieldType == FieldType.DateTime || item.FieldType == FieldType.DateTimeNoTimeZone)
                        {
                            if (item.DateValue.HasValue)
                            {
                                item.DateValue = item.DateValue.Value.ToLocalTime();
                            }
                        }
                    }
                }
                #endregion

                #region Acciones
                #region Update
                if (actionTypeId == ActionType.UpdateItemArticle)
                {
                    ArticleInfo item = new ArticleInfo();
                    // The context is cast to ArticleInfo here, so this branch needs the triggering
                    // object to be an article entity. Its values are copied into a new instance,
                    // which is then changed and saved.
                    Generic.CopyValues((ArticleInfo)context, item);

                    // Each field is overwritten only when its parameter was given. With stateId 5
                    // and no groupId, StateId becomes 5 and GroupId keeps the copied value.
                    item.StateId = stateId.HasValue ? stateId.Value : item.StateId;
                    item.GroupId = groupId.HasValue ? groupId.Value : item.GroupId;
                    item.ResponsibleId = responsibleId.HasValue ? responsibleId.Value : item.ResponsibleId;
                    item.ReasonId = reasonId.HasValue ? reasonId.Value : item.ReasonId;
                    item.Additionals = aditionals;

                    this.module.Update(item);
                }
                else if (actionTypeId == ActionType.UpdateArticlesRelated || actionTypeId == ActionType.UpdateArticlesDirect || actionTypeId == ActionType.UpdateArticlesIndirect)
                {
                    List<ArticleInfo> lst = new List<ArticleInfo>();
                    // If renlazaType is null, .Value throws and the catch below handles it. A type
                    // not listed in any case leaves lst empty, so nothing is updated.
                    switch (renlazaType.Value)
                    {
                        case RenlazaType.Article:
                            // Here isReverse is read with .Value, so the parameter must be present
                            // for article sources; true selects the child listing and false the
                            // parent listing.
                            if (isReverse.Value)
                                lst = module.ListbyChildRules(articleId.Value, relationId.Value);
                            else
                                lst = module.ListbyParentRules(articleId.Value, relationId.Value);

                            break;
                        case RenlazaType.Item:
                        case RenlazaType.Service:
                        case RenlazaType.WorkOrder:
                        case RenlazaType.Task:
                        case RenlazaType.ChangeV2:
                        case RenlazaType.Requeriment:
                        case RenlazaType.Experience:
                            lst = module.ListbyItemRules(articleId.Value, relationId.Value);
                            break;
                        case RenlazaType.CI:
                        case RenlazaType.Service_Old:
                            lst = module.ListbyCIRules(articleId.Value, relationId.Value);
                            break;
                    }
                    foreach (ArticleInfo item in lst)
                    {
                        // Only listed articles whose TypeId equals the model id are changed; when
                        // modelId is absent, typeId is null and no article with a set TypeId
                        // matches. Each match is saved with its own Update call, so a failure
                        // midway leaves earlier saves in place.
                        if (item.TypeId == typeId)
                        {
                            item.StateId = stateId.HasValue ? stateId.Value : item.StateId;
                            item.GroupId = groupId.HasValue ? groupId.Value : item.GroupId;
                            item.ResponsibleId = responsibleId.HasValue ? responsibleId.Value : item.ResponsibleId;
                            item.ReasonId = reasonId.HasValue ? reasonId.Value : item.ReasonId;
                            item.Additionals = aditionals;

                            this.module.Update(item);
                        }
                    }
                }
                #endregion

                #region Crear
                else if (actionTypeId == ActionType.CreateArticlesRelated || actionTypeId == ActionType.CreateArticlesDirect || actionTypeId == ActionType.CreateArticlesIndirect)
                {
                    // Unlike the update branches, every parsed value is assigned directly, so
                    // missing parameters are stored as null or empty strings, and the new article
                    // is always created as not public.
                    ArticleInfo item = new ArticleInfo();
                    item.StateId = stateId;
                    item.ReasonId = reasonId;
                    item.GroupId = groupId;
                    item.ResponsibleId = responsibleId;
                    item.Title = title;
                    item.Description = description;
                    item.Content = content;
                    item.Url = url;
                    item.StrId = strId;
                    item.ClassId = classId;
                    item.ProjectId = projectId;
                    item.TypeId = typeId;
                    item.IsPublic = false;
                    item.Additionals = aditionals;

                    this.module.Add(item);

                    // The link step reads the Id of the same instance passed to Add and runs only
                    // when that Id is above zero.
                    if (item.Id > 0)
                    {
                        switch (renlazaType.Value)
                        {
                            case RenlazaType.Article:
                                // A missing isReverse counts as false here. When reversed, the
                                // source article id is passed first and the new article id second;
                                // otherwise the two ids swap places, with relationId third in both
                                // cases.
                                if (isReverse.GetValueOrDefault())
                                    this.module.AddArticle(articleId.Value, item.Id, relationId.Value);
                                else
                                    this.module.AddArticle(item.Id, articleId.Value, relationId.Value);
                                break;
                            case RenlazaType.CI:
                            case RenlazaType.Service_Old:
                                    // CI and Service_Old sources are linked with the source id
                                    // first and the new article id second.
                                    this.module.AddCI(articleId.Value, item.Id, relationId.Value);
                                break;
                            case RenlazaType.Item:
                            case RenlazaType.Service:
                            case RenlazaType.WorkOrder:
                            case RenlazaType.Task:
                            case RenlazaType.ChangeV2:
                            case RenlazaType.Requeriment:
                            case RenlazaType.Experience:
                                this.module.AddItem(articleId.Value, item.Id, relationId.Value);
                                break;
                        }
                    }
                }
                #endregion
                #endregion
            }
            catch (Exception ex)
            {
                // The exception is handed to the shared handler and not rethrown from this method,
                // so updates saved before the failure are not undone here.
                Common.Exceptions.ExceptionHandler.HandleException(ex);
            }
        }
        #endregion
    }
}
