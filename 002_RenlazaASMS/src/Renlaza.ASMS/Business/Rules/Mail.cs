using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Entities;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Util;
using SettingInfo = Renlaza.ASMS.Entities.SettingInfo;

namespace Renlaza.ASMS.Business.Rules
{
    /// <summary>
    /// Reglas de negocio del correo de salida: servidores (cuentas) de correo, plantillas y envio por SMTP.
    /// Los servidores y el servidor por defecto de cada aplicacion y paquete de datos se guardan como configuraciones.
    /// </summary>
    public class Mail : IMail
    {
        #region Miembros

        /// <summary>
        /// Llave de la configuracion que guarda un servidor de correo
        /// </summary>
        private const string ServerKey = "MailServer";

        /// <summary>
        /// Llave de la configuracion que guarda el servidor por defecto de una aplicacion y paquete de datos
        /// </summary>
        private const string DefaultServerKey = "DefaultMailServer";

        /// <summary>
        /// Puerto SMTP cuando la cuenta no indica uno
        /// </summary>
        private const int DefaultPort = 25;

        /// <summary>
        /// Contexto de datos
        /// </summary>
        private readonly BaseContext context;

        /// <summary>
        /// Modulo de plantillas de correo
        /// </summary>
        private readonly Lazy<MailTemplateDAO> lazyModuleTemplate;

        /// <summary>
        /// Modulo de configuraciones
        /// </summary>
        private readonly Lazy<SettingDAO> lazyModuleSetting;

        /// <summary>
        /// Modulo de plantillas de correo
        /// </summary>
        private MailTemplateDAO moduleTemplate { get { return this.lazyModuleTemplate.Value; } }

        /// <summary>
        /// Modulo de configuraciones
        /// </summary>
        private SettingDAO moduleSetting { get { return this.lazyModuleSetting.Value; } }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_context">Contexto de datos</param>
        /// <param name="_lazyModuleTemplate">Modulo de plantillas de correo</param>
        /// <param name="_lazyModuleSetting">Modulo de configuraciones</param>
        public Mail(BaseContext _context, Lazy<MailTemplateDAO> _lazyModuleTemplate, Lazy<SettingDAO> _lazyModuleSetting)
        {
            this.context = _context;
            this.lazyModuleTemplate = _lazyModuleTemplate;
            this.lazyModuleSetting = _lazyModuleSetting;
        }

        #endregion

        #region Servidores

        /// <summary>
        /// Adiciona un servidor de correo
        /// </summary>
        /// <param name="item">Servidor</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void AddServer(MailAccountInfo item)
        {
            var setting = new SettingInfo { AppCode = ApplicationCode.Main, Key = ServerKey, Type = RenlazaType.MailBox };
            this.SetServer(setting, item);
            this.moduleSetting.Add(setting);
            item.Id = setting.Id;
        }

        /// <summary>
        /// Elimina un servidor de correo y los servidores por defecto que lo nombran
        /// </summary>
        /// <param name="id">Identificador del servidor</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void DeleteServer(int id)
        {
            var value = id.ToString();
            using (var dbContextTransaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    foreach (var setting in this.moduleSetting.List(x => x.Key == DefaultServerKey && x.Value == value))
                    {
                        this.moduleSetting.Delete(setting);
                    }
                    this.moduleSetting.Delete(id);
                    dbContextTransaction.Commit();
                }
                catch (Exception)
                {
                    dbContextTransaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Actualiza un servidor de correo
        /// </summary>
        /// <param name="item">Servidor</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void UpdateServer(MailAccountInfo item)
        {
            var setting = this.GetServerSetting(item.Id);
            if (setting != null)
            {
                this.SetServer(setting, item);
                this.moduleSetting.Update(setting);
            }
        }

        /// <summary>
        /// Obtiene un servidor de correo
        /// </summary>
        /// <param name="id">Identificador del servidor</param>
        /// <returns>Servidor, o null si no existe</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public MailAccountInfo GetServer(int id)
        {
            var setting = this.GetServerSetting(id);
            return setting == null ? null : ToServer(setting);
        }

        /// <summary>
        /// Lista los servidores de correo
        /// </summary>
        /// <returns>Servidores ordenados por nombre</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<MailAccountInfo> ListServers()
        {
            return this.moduleSetting.List(x => x.Key == ServerKey).Select(ToServer).OrderBy(x => x.Name).ToList();
        }

        /// <summary>
        /// Asigna el servidor por defecto de una aplicacion (y paquete de datos)
        /// </summary>
        /// <param name="id">Identificador del servidor</param>
        /// <param name="application">Aplicacion</param>
        /// <param name="projectId">Paquete de datos (null: toda la aplicacion)</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void SetDefaultServer(int id, ApplicationCode application, int? projectId = null)
        {
            var setting = this.moduleSetting.Get(DefaultServerKey, application, projectId, RenlazaType.MailBox);
            if (setting == null)
            {
                this.moduleSetting.Add(new SettingInfo { AppCode = application, Key = DefaultServerKey, ProjectId = projectId, Type = RenlazaType.MailBox, Value = id.ToString() });
            }
            else
            {
                setting.Value = id.ToString();
                this.moduleSetting.Update(setting);
            }
        }

        /// <summary>
        /// Quita el servidor por defecto de una aplicacion (y paquete de datos)
        /// </summary>
        /// <param name="application">Aplicacion</param>
        /// <param name="projectId">Paquete de datos</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void RemoveDefaultServer(ApplicationCode application, int? projectId = null)
        {
            var setting = this.moduleSetting.Get(DefaultServerKey, application, projectId, RenlazaType.MailBox);
            if (setting != null)
            {
                this.moduleSetting.Delete(setting);
            }
        }

        /// <summary>
        /// Obtiene el servidor por defecto del paquete de datos; si el paquete no tiene uno, el de la aplicacion
        /// </summary>
        /// <param name="application">Aplicacion</param>
        /// <param name="projectId">Paquete de datos</param>
        /// <returns>Servidor, o null si no hay uno asignado</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public MailAccountInfo GetDefaultServer(ApplicationCode application, int? projectId = null)
        {
            var setting = this.moduleSetting.Get(DefaultServerKey, application, projectId, RenlazaType.MailBox);
            if (setting == null && projectId.HasValue)
            {
                setting = this.moduleSetting.Get(DefaultServerKey, application, null, RenlazaType.MailBox);
            }
            return setting == null ? null : this.GetServer(int.Parse(setting.Value));
        }

        #endregion

        #region Correos

        /// <summary>
        /// Envia un correo por SMTP con el servidor del correo o, si no lo trae, con el servidor por defecto de la aplicacion
        /// </summary>
        /// <param name="item">Correo</param>
        /// <param name="application">Aplicacion</param>
        /// <param name="projectId">Paquete de datos</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void SendMail(MailInfo item, ApplicationCode? application = null, int? projectId = null)
        {
            var server = item.Server;
            if (server == null && application.HasValue)
            {
                server = this.GetDefaultServer(application.Value, projectId);
            }
            if (server == null)
            {
                throw new InvalidOperationException("No mail server is configured to send the mail.");
            }

            using (var message = new MailMessage())
            {
                message.From = new MailAddress(server.Email, server.Name);
                message.To.Add(item.Receiver);
                message.Subject = item.Subject;
                message.Body = item.Body;
                message.IsBodyHtml = item.IsBodyHTML;
                foreach (var header in item.Headers)
                {
                    message.Headers.Add(header.Key, header.Value);
                }

                using (var client = new SmtpClient(server.ServerName, server.Port ?? DefaultPort))
                {
                    client.EnableSsl = server.Security != MailSecurity.None;
                    if (!string.IsNullOrEmpty(server.UserName))
                    {
                        client.Credentials = new NetworkCredential(server.UserName, server.Password);
                    }
                    client.Send(message);
                }
            }
        }

        /// <summary>
        /// Arma el correo de una plantilla (o la plantilla por defecto de la categoria) y un servidor (o el servidor por defecto de la aplicacion)
        /// </summary>
        /// <param name="templateId">Plantilla</param>
        /// <param name="serverId">Servidor</param>
        /// <param name="application">Aplicacion</param>
        /// <param name="projectId">Paquete de datos</param>
        /// <param name="categoryId">Categoria de la plantilla por defecto</param>
        /// <returns>Correo, o null si falta la plantilla o el servidor</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public MailInfo GetMail(int? templateId, int? serverId, ApplicationCode? application = null, int? projectId = null, RenlazaType? categoryId = null)
        {
            MailTemplateInfo template = null;
            if (templateId.HasValue)
            {
                template = this.GetTemplate(templateId.Value);
            }
            else if (categoryId.HasValue)
            {
                template = this.GetDefaultTemplate(categoryId.Value, projectId);
            }

            MailAccountInfo server = null;
            if (serverId.HasValue)
            {
                server = this.GetServer(serverId.Value);
            }
            else if (application.HasValue)
            {
                server = this.GetDefaultServer(application.Value, projectId);
            }

            return template != null && server != null ? this.GetMail(template, server) : null;
        }

        /// <summary>
        /// Arma el correo de una plantilla: el nombre es el asunto y el cuerpo HTML el de la plantilla
        /// </summary>
        /// <param name="template">Plantilla</param>
        /// <param name="server">Servidor con el que se envia</param>
        /// <returns>Correo a enviar</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public MailInfo GetMail(MailTemplateInfo template, MailAccountInfo server)
        {
            return new MailInfo
            {
                Subject = template.Name,
                Body = template.Body,
                IsBodyHTML = true,
                Server = server
            };
        }

        #endregion

        #region Plantillas

        /// <summary>
        /// Adiciona una plantilla
        /// </summary>
        /// <param name="item">Plantilla</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void AddTemplate(MailTemplateInfo item)
        {
            this.moduleTemplate.Add(item);
        }

        /// <summary>
        /// Elimina una plantilla
        /// </summary>
        /// <param name="id">Identificador de la plantilla</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void DeleteTemplate(int id)
        {
            this.moduleTemplate.Delete(id);
        }

        /// <summary>
        /// Actualiza una plantilla
        /// </summary>
        /// <param name="item">Plantilla</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void UpdateTemplate(MailTemplateInfo item)
        {
            this.moduleTemplate.Update(item);
        }

        /// <summary>
        /// Obtiene una plantilla
        /// </summary>
        /// <param name="id">Identificador de la plantilla</param>
        /// <returns>Plantilla</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public MailTemplateInfo GetTemplate(int id)
        {
            return this.moduleTemplate.GetObject(id);
        }

        /// <summary>
        /// Lista las plantillas de un tipo para un paquete de datos (las del paquete y las generales)
        /// </summary>
        /// <param name="projectId">Paquete de datos</param>
        /// <param name="type">Tipo</param>
        /// <returns>Plantillas</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<MailTemplateInfo> ListTemplatesbyProject(int projectId, RenlazaType type)
        {
            return this.moduleTemplate.ListTemplatesbyProject(type, projectId);
        }

        /// <summary>
        /// Lista las plantillas de un tipo para un modelo (las del modelo y las generales)
        /// </summary>
        /// <param name="modelId">Modelo</param>
        /// <param name="type">Tipo</param>
        /// <returns>Plantillas</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<MailTemplateInfo> ListTemplatesbyModel(int modelId, RenlazaType type)
        {
            return this.moduleTemplate.ListTemplatesbyModel(type, modelId);
        }

        /// <summary>
        /// Obtiene la plantilla por defecto de una categoria, paquete de datos y modelo
        /// </summary>
        /// <param name="categoryId">Categoria (tipo)</param>
        /// <param name="projectId">Paquete de datos</param>
        /// <param name="modelId">Modelo</param>
        /// <returns>Plantilla por defecto</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public MailTemplateInfo GetDefaultTemplate(RenlazaType categoryId, int? projectId = null, int? modelId = null)
        {
            return this.moduleTemplate.GetDefault(categoryId, projectId, modelId);
        }

        #endregion

        #region Funciones auxiliares

        /// <summary>
        /// Obtiene la configuracion que guarda un servidor
        /// </summary>
        /// <param name="id">Identificador del servidor</param>
        /// <returns>Configuracion, o null si no es un servidor</returns>
        private SettingInfo GetServerSetting(int id)
        {
            var setting = this.moduleSetting.GetObject(id);
            return setting != null && setting.Key == ServerKey ? setting : null;
        }

        /// <summary>
        /// Guarda el servidor en la configuracion, con la clave cifrada
        /// </summary>
        /// <param name="setting">Configuracion</param>
        /// <param name="item">Servidor</param>
        private void SetServer(SettingInfo setting, MailAccountInfo item)
        {
            setting.Description = item.Name;
            setting.Value = JsonSerializer.Serialize(new MailAccountInfo
            {
                Name = item.Name,
                Email = item.Email,
                ServerName = item.ServerName,
                Port = item.Port,
                UserName = item.UserName,
                Password = Encryption.Encrypt(item.Password),
                Security = item.Security
            });
        }

        /// <summary>
        /// Lee el servidor de su configuracion
        /// </summary>
        /// <param name="setting">Configuracion</param>
        /// <returns>Servidor</returns>
        private static MailAccountInfo ToServer(SettingInfo setting)
        {
            var server = JsonSerializer.Deserialize<MailAccountInfo>(setting.Value);
            server.Id = setting.Id;
            server.Password = Encryption.Decrypt(server.Password);
            return server;
        }

        #endregion
    }
}
