namespace Renlaza.ASS.Modules
{
    using ASMS.Entities;
    using ASMS.Interfaces;
    using ASS.Entities;
    using Microsoft.Practices.Unity;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Clase que se encarga de enviar el correo de las acciones automáticas ejecutadas desde Base de Conocimiento
    /// </summary>
    public class MailAction : ASMS.Modules.MailAction
    {
        #region Members

        /// <summary>
        /// Lazy
        /// </summary>
        private readonly Lazy<IUser> lazyModuleUser;
        /// <summary>
        /// Lazy
        /// </summary>
        private readonly Lazy<IGroup> lazyModuleGroup;
        #endregion

        #region parameters

        /// <summary>
        /// Objeto IUser 
        /// </summary>
        private IUser moduleUser { get { return lazyModuleUser.Value; } }
        /// <summary>
        /// Objeto IGroup 
        /// </summary>
        private IGroup moduleGroup { get { return lazyModuleGroup.Value; } }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public MailAction()
            : base()
        {
            this.lazyModuleUser = this.Container.Resolve<Lazy<IUser>>();
            this.lazyModuleGroup = this.Container.Resolve<Lazy<IGroup>>();
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Define la lista usuarios responsables del artículo o de los elementos relacionados
        /// </summary>
        /// <param name="context">Entidad asociada a la acción automática ejecutada</param>
        /// <param name="parameters">Parámetros que requiere la acción para ejecutarse</param>
        /// <param name="authorEmail">Email del reportador</param>
        /// <returns>Lista con los ids de los usuarios a los que se les debe informar sobre una acción ejecutada</returns>
        public override List<int?> GetUsers(object context, Dictionary<string, string> parameters, out string authorEmail)
        {
            List<int?> users = new List<int?>();
            // authorEmail is never assigned after this, so callers always receive null.
            authorEmail = null;

            // Any exception is handled here, and the users collected so far are still returned.
            try
            {
                Type type = context.GetType();

                // Only ArticleOpenedInfo contexts produce recipients; every other context type
                // gives an empty list.
                if (type.Name == "ArticleOpenedInfo")
                {
                    #region ArticleOpened
                    ArticleOpenedInfo item = (ArticleOpenedInfo)context;
                    // If projectId is missing or not an integer, it stays null and the group
                    // lookup is not filtered by project.
                    int? projectId = null;
                    int value;
                    if (parameters.ContainsKey("projectId") && int.TryParse(parameters["projectId"], out value))
                    {
                        projectId = value;
                    }

                    // If receiverType is missing or has an unmatched value, the result is an empty
                    // list.
                    if (parameters.ContainsKey("receiverType"))
                    {
                        string type2 = parameters["receiverType"];
                        switch (type2)
                        {
                            case "SpecialistAssigned":
                                // ResponsibleId is added as is, so the list can contain null.
                                users.Add(item.ResponsibleId);
                                break;
                            case "Author":
                                users.Add(item.AuthorId);
                                break;
                            case "EspecialistGroup":
                                #region Grupo de Especialistas
                                // If groupId is missing or not an integer, no specialists are
                                // added.
                                if (parameters.ContainsKey("groupId"))
                                {
                                    int? g;
                                    if (int.TryParse(parameters["groupId"], out value))
                                        g = value;
                                    else
                                        g = null;
                                    if (g.HasValue)
                                        users.AddRange(moduleUser.ListSpecialistbyGroup(g.Value, projectId).Select(x => (int?)x.Id));
                                }
                                #endregion
                                break;
                            case "ResponsableGroupRules":
                                #region Responsable del Grupo
                                // An article without a group, or a group id that GetObject does
                                // not find, adds no one.
                                if (item.GroupId.HasValue)
                                {
                                    GroupInfo g = this.moduleGroup.GetObject(item.GroupId.Value);
                                    if (g != null)
                                        users.Add(g.UserId);
                                }
                                
                                #endregion
                                break;
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                Common.Exceptions.ExceptionHandler.HandleException(ex);
            }

            return users;
        }
        #endregion
    }
}
