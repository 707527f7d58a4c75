using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Factories;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common;
using Renlaza.Common.Entities;
using UserInfo = Renlaza.ASMS.Entities.UserInfo;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Extensions;
using Renlaza.Common.Infraestructure;
using Microsoft.Practices.Unity;


namespace Renlaza.ASMS.Modules
{
    /// <summary>
    /// Clase que implementa la tarea de envío de invitaciones de encuestas.
    /// </summary>
    public class SurveyModule : TaskContext
    {
        /// <summary>
        /// Instancia del modulo de mail.
        /// </summary>
        private Lazy<IMail> lazyModuleMail;

        /// <summary>
        /// Instancia del modulo de survey.
        /// </summary>
        private Lazy<ISurvey> lazyModuleSurvey;

        /// <summary>
        /// Instancia del modulo de user.
        /// </summary>
        private Lazy<IUser> lazyModuleUser;

        /// <summary>
        /// Instancia del modulo de mail.
        /// </summary>
        private IMail mailModule
        {
            get { return this.lazyModuleMail.Value; }
        }

        /// <summary>
        /// Instancia del modulo de survey.
        /// </summary>
        private ISurvey surveyModule
        {
            get { return this.lazyModuleSurvey.Value; }
        }

        /// <summary>
        /// Instancia del modulo de user.
        /// </summary>
        protected IUser userModule
        {
            get { return this.lazyModuleUser.Value; }
        }

        #region Constructors
        /// <summary>
        /// Constructor Estatico.
        /// </summary>
        static SurveyModule()
        {
            var container = ApplicationContext.Instance.ApplicationContainer;

            lock (container)
            {
                if (!container.IsRegistered<ISurvey>())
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
            this.lazyModuleMail = this.Container.Resolve<Lazy<IMail>>();
            this.lazyModuleSurvey = this.Container.Resolve<Lazy<ISurvey>>();
            this.lazyModuleUser = this.Container.Resolve<Lazy<IUser>>();
            #endregion
        }

        /// <summary>
        /// Metodo que se sobreescribe para ejecutar el envío de invitaciones de una encuesta.
        /// </summary>
        /// <param name="parameters">Diccionario con valores de entrada a la tarea.</param>
        protected override void RunTask(Dictionary<string, string> parameters)
        {
            int scheduleId;
            if (parameters.ContainsKey(ScheduleInfo.PARAMETER_SCHEDULE_ID) && int.TryParse(parameters[ScheduleInfo.PARAMETER_SCHEDULE_ID], out scheduleId))
            {
                using (var mutex = new Mutex(false, string.Format("{0}.{1}.{2}", this.GetType().FullName, this.TenantId, scheduleId)))
                {
                    bool controlOwn = false;
                    try
                    {
                        controlOwn = mutex.WaitOne(1);
                        if (controlOwn)
                        {
                            Trace.WriteLine(string.Format("SurveyModule takes mutex. {0}", DateTime.Now.ToString()));
                            var surveyConfig = this.surveyModule.GetbySchedule(scheduleId);
                            //SE OBTIENE LA CONFIGURACION DE ENCUESTAS
                            if (surveyConfig != null && surveyConfig.SurveyId != null && surveyConfig.TemplateId != null && surveyConfig.ServerId != null)
                            {
                                var respondents = this.surveyModule.GetRespondents(surveyConfig.SurveyId.Value);
                                var mailTemplate = this.mailModule.GetTemplate(surveyConfig.TemplateId.Value);
                                var mailServer = this.mailModule.GetServer(surveyConfig.ServerId.Value);


                                if (mailTemplate != null && mailServer != null)
                                {
                                    foreach (var respondent in respondents)
                                    {
                                        //SE REALIZA ENVIO DE CORREO SOLO A LOS QUE NO SE HA ENVIADO
                                        if (!respondent.IsInvitationSent)
                                        {
                                            var context = this.GetContext(respondent.DataConcept, respondent.ConceptItemId);
                                            var user = this.GetUser(context);


                                            if (context != null && user != null && user.Email != null)
                                            {
                                                var mail = this.mailModule.GetMail(mailTemplate, mailServer);

                                                //ASIGNACION DATOS ADICIONALES
                                                mail.Receiver = user.Email.Trim();
                                                mail.Subject = user.ReplaceText(mail.Subject, "User");
                                                mail.Subject = context.ReplaceText(mail.Subject);
                                                mail.Body = user.ReplaceText(mail.Body, "User");
                                                mail.Body = context.ReplaceText(mail.Body);

                                                mail.Category = "SERVICEDESK";
                                                this.mailModule.SendMail(mail);

                                                respondent.IsInvitationSent = true;
                                                this.surveyModule.UpdateRespondent(respondent);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            Trace.WriteLine(string.Format("SurveyModule cant take mutex. {0}", DateTime.Now.ToString()));
                        }

                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.HandleException(ex);
                    }
                    finally
                    {
                        if (controlOwn)
                        {
                            mutex.ReleaseMutex();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Metodo que retorna el contexto que va ser retornado por la instancia de seccion.
        /// </summary>
        /// <param name="dataConcept">Tipo de estructura de datos  de los usuarios relacionados</param>
        /// <returns>Objeto que representa el contexto.</returns>
        public virtual object GetContext(string dataConcept, int? typeId)
        {
            object result = null;
            int intTypeId;
            if (int.TryParse(dataConcept, out intTypeId))
            {
                result = this.userModule.GetObject(intTypeId);
            }
            return result;
        }

        /// <summary>
        /// Método qu retorna la información del usuario
        /// </summary>
        /// <param name="context">Usuario</param>
        /// <returns>retorna un objeto de tipo UserInfo</returns>
        public virtual UserInfo GetUser(Object context)
        {
            return (UserInfo)context;
        }

        #endregion
    }
}
