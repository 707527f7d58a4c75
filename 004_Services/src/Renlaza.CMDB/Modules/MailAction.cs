/*
 * Chooses the user ids that a rule's mail action should notify when the context is an opened
 * configuration item. GetUsers reads receiverType and, for a specialist group, groupId and an
 * optional projectId from the parameters. It then adds the item's responsible, its author, or the
 * group's specialists fetched through the lazily resolved user module. Any other context type or
 * receiver type yields an empty list.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Renlaza.ASMS.Entities;

using Renlaza.Common.Entities;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Infraestructure;

using Microsoft.Practices.Unity;

using Renlaza.CMDB.Entities;

namespace Renlaza.CMDB.Modules
{
    /// <summary>
    /// Clase para mail action
    /// </summary>
    public class MailAction : Renlaza.ASMS.Modules.MailAction
    {
        #region Interfaces

        /// <summary>
        /// Resolved in the constructor; the user module is only created when a group lookup needs
        /// it.
        /// </summary>
        private readonly Lazy<Renlaza.ASMS.Interfaces.IUser> lazyModuleUser;

        private Renlaza.ASMS.Interfaces.IUser moduleUser
        {
            get => this.lazyModuleUser.Value;
        }

        #endregion Interfaces

        /// <summary>
        /// Inicializa las propiedades de la instancia <see cref="MailAction"/>
        /// </summary>
        public MailAction()
        {
            this.lazyModuleUser = ((RuleActionContext)this).Container.Resolve<Lazy<Renlaza.ASMS.Interfaces.IUser>>();
        }

        public override List<int?> GetUsers(object context, Dictionary<string, string> parameters, out string authorEmail)
        {
            List<int?> ret = new List<int?>();
            // authorEmail is not filled anywhere in this method, so callers receive null.
            authorEmail = null;

            try
            {
                var self = context.GetType();

                // Only CIOpenedInfo contexts are handled, and the cast below relies on this name
                // check.
                if (self.Name == "CIOpenedInfo")
                {
                    var actionContext = (CIOpenedInfo)context;

                    int? projectId = null;

                    // projectId stays null when it is absent or unparseable, and is passed to the
                    // group lookup as null.
                    if (parameters.ContainsKey("projectId") && Int32.TryParse(parameters["projectId"], out int _projectId))
                    {
                        projectId = _projectId;
                    }

                    if (parameters.ContainsKey("receiverType"))
                    {
                        switch (parameters["receiverType"])
                        {
                            case "SpecialistAssigned":
                                ret.Add(actionContext.ResponsibleId);
                                break;

                            case "Author":
                                ret.Add(actionContext.AuthorId);
                                break;

                            case "EspecialistGroup":
                                if (parameters.ContainsKey("groupId"))
                                {
                                    int? groupId = null;

                                    if (Int32.TryParse(parameters["groupId"], out int _groupId))
                                    {
                                        groupId = _groupId;
                                    }

                                    // A missing or non-numeric groupId adds nobody.
                                    if (groupId != null)
                                    {
                                        ret.AddRange(this
                                                     .moduleUser
                                                     .ListSpecialistbyGroup((int)groupId, projectId)
                                                     .Select(x => { return (int?)x.Id; }));
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Ids collected before a failure are still returned, since the exception is
                // handled here and not rethrown.
                ExceptionHandler.HandleException(ex);
            }

            return ret;
        }
    }
}
