using System;
using System.Collections.Generic;

using Microsoft.Practices.Unity;

using Renlaza.Common.Infraestructure;

namespace Renlaza.QUAMELIO.Modules
{
    using ASMS = Renlaza.ASMS.Interfaces;
    using QUAMELIO = Renlaza.QUAMELIO.Interfaces;

    using Entities = Renlaza.QUAMELIO.Entities;
    using RenlazaEntities = Renlaza.ASMS.Entities;

    /// <summary>
    /// Módulo de envio de notificación por correo electrónico para el aplicativo QUAMELIO
    /// </summary>
    public class MailModule : Renlaza.ASMS.Modules.MailModule
    {
        #region Lazy Modules

        /// <summary>
        /// Modulo de slas
        /// </summary>
        private Lazy<QUAMELIO.ISla> lazyModuleSlas;
        /// <summary>
        /// Modulo de usuarios
        /// </summary>
        private Lazy<ASMS.IUser> lazyModuleUsers;
        /// <summary>
        /// Modulo de proyectos
        /// </summary>
        private Lazy<ASMS.IProjects> lazyModuleProjects;
        #endregion

        #region Modules

        /// <summary>
        /// Modulo de slas
        /// </summary>
        private QUAMELIO.ISla moduleSlas
        {
            get
            {
                return this.lazyModuleSlas.Value;
            }
        }
        /// <summary>
        /// Modulo de usuarios
        /// </summary>
        private ASMS.IUser moduleUsers
        {
            get
            {
                return this.lazyModuleUsers.Value;
            }
        }
        /// <summary>
        /// Modulo de proyectos
        /// </summary>
        private ASMS.IProjects moduleProjects
        {
            get
            {
                return this.lazyModuleProjects.Value;
            }
        }

        #endregion


        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public MailModule() { }

        protected override void Initialize()
        {
            base.Initialize();

            #region Resolucion de modulos

            this.lazyModuleSlas = this.Container.Resolve<Lazy<QUAMELIO.ISla>>();
            this.lazyModuleUsers = this.Container.Resolve<Lazy<ASMS.IUser>>();
            this.lazyModuleProjects = this.Container.Resolve<Lazy<ASMS.IProjects>>();

            #endregion
        }

        /// <summary>
        /// Obtiene el contexto de la lógica de envio de notificaciones de correo electrónico la cual es aplicado para el filtro de parametros de las reglas
        /// </summary>
        /// <param name="parameters">Parámetros contiene el identificador del item y el tipo de objeto a consultar</param>
        /// <returns>La consulta del objeto determinada por su tipo</returns>
        public override object GetContext(Dictionary<string, string> parameters)
        {
            object context = null;
            RenlazaEntities.RenlazaType? itemType = null;
            int? itemId = null;

            int id;
            if (parameters.ContainsKey("typeId"))
            {
                if (int.TryParse(parameters["typeId"], out id))
                    itemType = (RenlazaEntities.RenlazaType)id;
            }

            if (parameters.ContainsKey("itemId"))
            {
                if (int.TryParse(parameters["itemId"], out id))
                    itemId = id;
            }

            if (itemType != null && itemId != null)
            {
                switch ((RenlazaEntities.RenlazaType)itemType)
                {
                    case RenlazaEntities.RenlazaType.Sla:
                    case RenlazaEntities.RenlazaType.Ola:
                    case RenlazaEntities.RenlazaType.Uc:
                        context = this.moduleSlas.GetObject((int)itemId);
                        break;
                    default:
                        break;
                }
            }
            return context;
        }

        public override List<RenlazaEntities.UserInfo> GetUsers(Dictionary<string, string> parameters)
        {
            List<RenlazaEntities.UserInfo> users = new List<RenlazaEntities.UserInfo>();
            RenlazaEntities.UserInfo user = null;

            int? projectId = null;

            if (parameters.ContainsKey("projectId"))
            {
                int id;
                if (int.TryParse(parameters["projectId"], out id))
                    projectId = id;
            }

            
            if (projectId != null)
            {
                RenlazaEntities.ProjectInfo project = this.moduleProjects.GetObject((int)projectId);
                if (project != null)
                    user = moduleUsers.GetObject(project.UserId);

                users.Add(user);
            }

            return users;
        }
    }
}
