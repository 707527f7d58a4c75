/*
 * Runs a scheduled mail task that sends one template-based mail per resolved user for a tenant.
 * The static constructor adds ASMSFactory to the shared application container if IMail is not
 * registered yet. Initialize then resolves the lazy mail, contract and user modules. RunTask takes
 * a named mutex so that only one run per type and tenant works at a time. It builds the user list,
 * context object, template and default server from the parameter dictionary, and sends mail only
 * when the context, template and server are all found. Errors are passed to ExceptionHandler, and
 * the mutex is released only if this run owns it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.ASMS.Factories;
using Renlaza.Common;
using Renlaza.Common.Entities;
using UserInfo = Renlaza.ASMS.Entities.UserInfo;
using Renlaza.Common.Extensions;
using Renlaza.Common.Infraestructure;
using Renlaza.Common.Exceptions;
using Microsoft.Practices.Unity;
using System.Threading;
using System.Diagnostics;

namespace Renlaza.ASMS.Modules
{
    /// <summary>
    /// Contexto que define las tareas relacionadas a los envios de correo.
    /// </summary>
    public class MailModule : TaskContext
    {
        #region Instance properties
        /// <summary>
        /// Instancia del modulo de mail.
        /// </summary>
        private Lazy<IMail> lazyModuleMail;
        
        /// <summary>
        /// Instancia del modulo de contratos.
        /// </summary>
        private Lazy<IContract> lazyModuleContract;

        /// <summary>
        /// Instancia del modulo de usuarios.
        /// </summary>
        private Lazy<IUser> lazyModuleUser;

        /// <summary>
        /// Instancia del modulo de mail.
        /// </summary>
        private IMail mailModule
        {
            // Reading Value creates the mail module on first use; the lazy field is null until
            // Initialize has run.
            get { return this.lazyModuleMail.Value; }
        }

        /// <summary>
        /// Instancia del modulo de contrato.
        /// </summary>
        private IContract moduleContract
        {
            get { return this.lazyModuleContract.Value; }
        }

        /// <summary>
        /// Instancia del modulo de usuarios.
        /// </summary>
        private IUser moduleUser
        {
            get { return this.lazyModuleUser.Value; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor Estatico.
        /// </summary>
        static MailModule()
        {
            // This runs once per type, before the first instance is used, and makes sure the
            // container can resolve the modules that Initialize asks for.
            var container = ApplicationContext.Instance.ApplicationContainer;

            // Other task types take the same lock on the same container for the same check, so
            // only one of them adds the factory extension.
            lock (container)
            {
                if (!container.IsRegistered<IMail>())
                {
                    container.AddExtension(new ASMSFactory());
                }
            }
        }


        #endregion

        #region Instance Methods
        /// <summary>
        /// Inicializar contexto.
        /// </summary>
        protected override void Initialize()
        {
            #region Load Lazy Modules
            // Lazy wrappers defer building each module until a task run actually reads it.
            this.lazyModuleMail = this.Container.Resolve<Lazy<IMail>>();
            this.lazyModuleContract = this.Container.Resolve<Lazy<IContract>>();
            this.lazyModuleUser = this.Container.Resolve<Lazy<IUser>>();
            #endregion
        }

        /// <summary>
        /// Metodo que se sobreescribe para ejecutar la tarea de envío de correos.
        /// </summary>
        /// <param name="parameters">Diccionario con valores de entrada a la tarea.</param>
        protected override void RunTask(Dictionary<string, string> parameters)
        {
            // The name combines the runtime type's full name and the tenant, so a subclass gets
            // its own mutex, and each tenant runs on its own. The using block disposes the handle
            // after the finally has released ownership.
            using (var mutex = new Mutex(false, string.Format("{0}.{1}", this.GetType().FullName, this.TenantId)))
            {
                bool controlOwn = false;
                try
                {
                    // This waits only one millisecond, so a run that finds another run in progress
                    // skips its work instead of queueing.
                    controlOwn = mutex.WaitOne(1);
                    if (controlOwn)
                    {
                        Trace.WriteLine(string.Format("MailModule takes mutex. {0}", DateTime.Now.ToString()));
                        var users = this.GetUsers(parameters);
                        var contextObj = this.GetContext(parameters);
                        var mailTemplate = this.GetTemplate(parameters);
                        var mailServer = this.GetServer(parameters);

                        // A missing or unparsable templateId, itemId or typeId makes one of these
                        // null, and then no mail is sent.
                        if (contextObj != null && mailTemplate != null && mailServer != null)
                        {
                            foreach (var user in users)
                            {
                                if (user.Email != null)
                                {
                                    // A mail is fetched from the template and server inside the
                                    // loop, so each recipient gets one of their own.
                                    var mail = this.mailModule.GetMail(mailTemplate, mailServer);

                                    //ASIGNACION DATOS ADICIONALES
                                    mail.Receiver = user.Email.Trim();
                                    // User placeholders are filled first, under the "User" prefix,
                                    // and then the context's placeholders, in both the subject and
                                    // the body.
                                    mail.Subject = user.ReplaceText(mail.Subject, "User");
                                    mail.Subject = contextObj.ReplaceText(mail.Subject);
                                    mail.Body = user.ReplaceText(mail.Body, "User");
                                    mail.Body = contextObj.ReplaceText(mail.Body);


                                    mail.Category = "SERVICEDESK";
                                    this.mailModule.SendMail(mail);
                                }
                            }
                        }
                    }
                    else
                    {
                        // The run that could not take the mutex does nothing else and falls
                        // through to the finally, where controlOwn is false.
                        Trace.WriteLine(string.Format("MailModule cant take mutex. {0}", DateTime.Now.ToString()));
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(ex);
                }
                finally
                {
                    // ReleaseMutex may only be called by the thread that owns the mutex, so this
                    // guard skips it when WaitOne failed.
                    if (controlOwn)
                    {
                        mutex.ReleaseMutex();
                    }
                }
            }
        }

        /// <summary>
        /// Obtener plantilla.
        /// </summary>
        /// <param name="parameters">Variables a cargar la plantilla.</param>
        /// <returns>Información de plantilla.</returns>
        private MailTemplateInfo GetTemplate(Dictionary<string, string> parameters)
        {
            // The template stays null unless templateId is present and parses as an integer.
            MailTemplateInfo result = null;
            int? templateId = null;
            if (parameters.ContainsKey("templateId"))
            {
                int templateIdInt;
                if (int.TryParse(parameters["templateId"], out templateIdInt))
                {
                    templateId = templateIdInt;
                }
            }
            if(templateId.HasValue)
            {
                result = this.mailModule.GetTemplate(templateId.Value);
            }
            return result;
        }

        /// <summary>
        /// Método para obtener el servidor de correo por defecto.
        /// </summary>
        /// <param name="parameters">Diccionario con parámetros de configuración.</param>
        /// <returns>Instancia de MailAccountInfo con el configuracion por defecto</returns>
        private MailAccountInfo GetServer(Dictionary<string, string> parameters)
        {
            int? projectId = null;
            if (parameters.ContainsKey("projectId"))
            {
                int projectIdInt;
                if (int.TryParse(parameters["projectId"], out projectIdInt))
                {
                    projectId = projectIdInt;
                }
            }
            // A missing or unparsable projectId is passed on as null, together with the service
            // desk application code.
            return this.mailModule.GetDefaultServer(ApplicationCode.RENLAZA_SERVICE_DESK, projectId);
        }

        /// <summary>
        /// Metodo que retorna el contexto que va ser retornado por la instancia de seccion.
        /// </summary>
        /// <param name="parameters">Variables al cargar contexto.</param>
        /// <returns>Objeto que representa el contexto.</returns>
        public virtual object GetContext(Dictionary<string, string> parameters)
        {
            // Both typeId and itemId must parse for a lookup. Here typeId is the item's type, and
            // the local named typeId holds the item id.
            object result = null;
            RenlazaType? type = null;
            int? typeId = null;
            if (parameters.ContainsKey("typeId"))
            {
                int iType;
                if (int.TryParse(parameters["typeId"], out iType))
                {
                    type = (RenlazaType)iType;
                }
            }
            if (parameters.ContainsKey("itemId"))
            {
                int iType;
                if (int.TryParse(parameters["itemId"], out iType))
                {
                    typeId = iType;
                }
            }

            if (type.HasValue && typeId.HasValue)
            {
                switch (type.Value)
                {
                    // Only the Contract type resolves a context. Any other type returns null,
                    // which stops RunTask from sending.
                    case RenlazaType.Contract:
                        result = this.moduleContract.Get(typeId.Value);
                        break;
                    default:
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Retorna lista de  usuarios.
        /// </summary>
        /// <returns>Lista de usuaior de aplicación</returns>
        public virtual List<UserInfo> GetUsers(Dictionary<string, string> parameters)
        {
            // The list holds no users or exactly one, depending on whether userId parses; the
            // lookup result is added as returned.
            var users = new List<UserInfo>();
            UserInfo user = null;
            int? userId = null;
            if (parameters.ContainsKey("userId"))
            {
                int iName;
                if (int.TryParse(parameters["userId"], out iName))
                {
                    userId = iName;
                }
            }
            if (userId.HasValue)
            {
                user = this.moduleUser.GetObject(userId.Value);
                users.Add(user);
            }
            return users;
        }

        #endregion
    }
}
