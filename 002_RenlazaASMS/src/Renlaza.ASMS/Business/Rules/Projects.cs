using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Permissions;
using System.Xml.Serialization;

namespace Renlaza.ASMS.Business.Rules
{
    /// <summary>
    /// Contiene la lógica de todos los proyectos
    /// </summary>
    public class Projects: IProjects
    {

        #region Variables
        /// <summary>
        /// Instancia de la Base de datos
        /// </summary>
        private readonly BaseContext context;

        /// <summary>
        /// Manejar la instancia de Unity como singleton
        /// </summary>
        private ProjectDAO moduleProject
        {
            // Each Lazy resolves its module on first use and keeps it, so constructing Projects
            // does not build all eight dependencies.
            get { return lazyModuleProject.Value; }
        }

        /// <summary>
        /// Manejar la instancia de Unity como singleton
        /// </summary>
        private ISetting moduleSetting
        {
            get { return lazyModuleSetting.Value; }
        }

        /// <summary>
        /// Manejar la instancia de Unity como singleton
        /// </summary>
        private IFields moduleFields
        {
            get { return lazyModuleFields.Value; }
        }

        /// <summary>
        /// Manejar la instancia de Unity como singleton
        /// </summary>
        private IInterfaces moduleInterfaces
        {
            get { return lazyModuleInterfaces.Value; }
        }

        /// <summary>
        /// Manejar la instancia de Unity como singleton
        /// </summary>
        private ITemplates moduleTemplates
        {
            get { return lazyModuleTemplates.Value; }
        }

        /// <summary>
        /// Manejar la instancia de Unity como singleton
        /// </summary>
        private IStatus moduleStatus
        {
            get { return lazyModuleStatus.Value; }
        }

        /// <summary>
        /// Manejar la instancia de Unity como singleton
        /// </summary>
        private IApprovals moduleApprovals
        {
            get { return lazyModuleApprovals.Value; }
        }

        /// <summary>
        /// Manejar la instancia de Unity como singleton
        /// </summary>
        private IUser moduleUsers
        {
            get { return lazyModuleUsers.Value; }
        }


        /// <summary>
        /// Instancia a la capa de acceso a datos
        /// </summary>
        private readonly Lazy<ProjectDAO> lazyModuleProject;

        /// <summary>
        /// Instancia a la capa de acceso a datos
        /// </summary>
        private readonly Lazy<ISetting> lazyModuleSetting;

        /// <summary>
        /// Instancia a la capa de acceso a datos
        /// </summary>
        private readonly Lazy<IFields> lazyModuleFields;

        /// <summary>
        /// Instancia a la capa de acceso a datos
        /// </summary>
        private readonly Lazy<IInterfaces> lazyModuleInterfaces;

        /// <summary>
        /// Instancia a la capa de acceso a datos
        /// </summary>
        private readonly Lazy<ITemplates> lazyModuleTemplates;

        /// <summary>
        /// Instancia a la capa de acceso a datos
        /// </summary>
        private readonly Lazy<IStatus> lazyModuleStatus;

        /// <summary>
        /// Instancia a la capa de acceso a datos
        /// </summary>
        private readonly Lazy<IApprovals> lazyModuleApprovals;

        /// <summary>
        /// Instancia a la capa de acceso a datos
        /// </summary>
        private readonly Lazy<IUser> lazyModuleUsers;

        #endregion

        #region .Ctor

        /// <summary>
        /// Incializa la instancia de la clase
        /// </summary>
        /// <param name="_context">Instancia de la Base de datos</param>
        /// <param name="_lazyModuleProject">Manejar la instancia de Unity como singleton</param>
        /// <param name="_lazyModuleSetting">Manejar la instancia de Unity como singleton</param>
        /// <param name="_lazyModuleFields">Manejar la instancia de Unity como singleton</param>
        /// <param name="_lazyModuleInterfaces">Manejar la instancia de Unity como singleton</param>
        /// <param name="_lazyModuleTemplates">Manejar la instancia de Unity como singleton</param>
        /// <param name="_lazyModuleStatus">Manejar la instancia de Unity como singleton</param>
        /// <param name="_lazyModuleApprovals">Manejar la instancia de Unity como singleton</param>
        /// <param name="_lazyModuleUsers">Manejar la instancia de Unity como singleton</param>
        public Projects(
            BaseContext _context,
            Lazy<ProjectDAO> _lazyModuleProject,
            Lazy<ISetting> _lazyModuleSetting,
            Lazy<IFields> _lazyModuleFields,
            Lazy<IInterfaces> _lazyModuleInterfaces,
            Lazy<ITemplates> _lazyModuleTemplates,
            Lazy<IStatus> _lazyModuleStatus,
            Lazy<IApprovals> _lazyModuleApprovals,
            Lazy<IUser> _lazyModuleUsers
           )
        {
            context = _context;
            lazyModuleProject = _lazyModuleProject;
            lazyModuleSetting = _lazyModuleSetting;
            lazyModuleFields = _lazyModuleFields;
            lazyModuleInterfaces = _lazyModuleInterfaces;
            lazyModuleTemplates = _lazyModuleTemplates;
            lazyModuleStatus = _lazyModuleStatus;
            lazyModuleApprovals = _lazyModuleApprovals;
            lazyModuleUsers = _lazyModuleUsers;
        }

        #endregion

        #region Consultas

        /// <summary>
        /// Realiza la consulta de un proyecto con sus relaciones por id del cliente
        /// </summary>
        /// <param name="userId">id del cliente</param>
        /// <returns>Retorna la lista de proyectos que corresponde al cliente</returns>
        [ExceptionCallHandler()]
        public List<ProjectInfo> ListAllByClient(int userId)
        {
            // The boolean passed to LisbyUser is true for active projects only. The ListAll*
            // methods pass false to include inactive ones.
            return moduleProject.LisbyUser(userId, false, RenlazaType.Client);
        }

        /// <summary>
        /// Realiza la consulta de una lista de proyectos activos por id del especialista
        /// </summary>
        /// <param name="userId">id del especialista</param>
        /// <returns>Retorna la lista de proyecto activos que corresponde al especialista</returns>
        [ExceptionCallHandler()]
        public List<ProjectInfo> ListBySpecialist(int userId)
        {
            return moduleProject.LisbyUser(userId, true, RenlazaType.Specialist);
        }

        /// <summary>
        /// Retorna la lista de todos los proyectos con la relación del cliente
        /// </summary>
        /// <param name="userId">id del cliente</param>
        /// <returns>Retorna la lista de proyectos que corresponde al cliente</returns>
        [ExceptionCallHandler()]
        public List<ProjectInfo> ListByClient(int userId)
        {
            return moduleProject.LisbyUser(userId, true, RenlazaType.Client);
        }

        /// <summary>
        /// Retorna la lista de todos los proyectos con la relación del especialista
        /// </summary>
        /// <param name="userId">id del especialista</param>
        /// <returns>Retorna la lista de proyectos que corresponde al especialista</returns>
        [ExceptionCallHandler()]
        public List<ProjectInfo> ListAllBySpecialist(int userId)
        {
            return moduleProject.LisbyUser(userId, false, RenlazaType.Specialist);
        }

        /// <summary>
        /// Realiza la consulta de un proyecto con sus relaciones por id
        /// </summary>
        /// <param name="id">id del proyecto</param>
        /// <returns>Retorna la entidad proyecto buscada por el id</returns>
        [ExceptionCallHandler()]
        [PrincipalPermission(SecurityAction.Demand, Role = "Projects.GetObject")]
        public ProjectInfo GetObject(int id)
        {
            return moduleProject.GetObject(id);
        }
        #endregion Consultas

        #region Busquedas

        /// <summary>
        /// Realiza la busqueda de un proyecto por el texto dado, solo en los proyectos activos
        /// </summary>
        /// <param name="text">Parametro con el cual se buscara el proyecto</param>
        /// <returns>Retorna una lista de proyectos</returns>
        [ExceptionCallHandler()]
        public List<ProjectInfo> Search(string text)
        {
            return moduleProject.Search(text, true);
        }

        /// <summary>
        /// Realiza la busqueda de un proyecto por el texto dado sin importar que este activo o no el proyecto
        /// </summary>
        /// <param name="text">Parametro con el cual se buscara el proyecto</param>
        /// <returns>Retorna una lista de proyectos</returns>
        [ExceptionCallHandler()]
        public List<ProjectInfo> SearchAll(string text)
        {
            return moduleProject.Search(text, false);
        }
        #endregion

        #region Creación

        /// <summary>
        ///  Agrega un nuevo proyecto
        /// </summary>
        /// <param name="item">Entidad con la información necesaria para agregar un nuevo proyecto</param>
        [ExceptionCallHandler()]
        [PrincipalPermission(SecurityAction.Demand, Role = "Projects.Add")]
        public void Add(ProjectInfo item)
        {
            using (var transacction = context.Database.BeginTransaction())
            {
                try
                {
                    // AddInternal performs several inserts, and the transaction makes them all or
                    // nothing.
                    AddInternal(item);
                    transacction.Commit();
                }
                catch (Exception)
                {
                    transacction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        ///  Agrega un nuevo proyecto internamente
        /// </summary>
        /// <param name="item">Entidad con la información necesaria para agregar un nuevo proyecto</param>
        private void AddInternal(ProjectInfo item)
        {
            // Order matters: the three AddbyProject calls read item.Id, which the project Add must
            // set first. Run earlier on an imported item, they would get 0.
            moduleProject.Add(item);
            moduleFields.AddbyProject(item.Id);
            moduleInterfaces.AddbyProject(item.Id);
            moduleSetting.AddbyProject(item.Id);
        }


        #endregion Creación

        #region Modificación

        /// <summary>
        /// Método para editar un proyecto
        /// </summary>
        /// <param name="item">Entidad a editar</param>
        [ExceptionCallHandler()]
        [PrincipalPermission(SecurityAction.Demand, Role = "Projects.Update")]
        public void Update(ProjectInfo item)
        {
            moduleProject.Update(item);
        }

        #endregion

        #region Eliminación

        /// <summary>
        /// Método para eliminar un proyecto
        /// </summary>
        /// <param name="id">Id del elemento a eliminar</param>
        [PrincipalPermission(SecurityAction.Demand, Role = "Projects.Delete")]
        public void Delete(int id)
        {
            // Dependent data is removed before the project row, all in one transaction. If any
            // step fails, the project and its data stay as they were.
            using (var transacction = context.Database.BeginTransaction())
            {
                try
                {
                    moduleFields.DeletebyProject(id);
                    moduleInterfaces.DeletebyProject(id);
                    moduleSetting.DeletebyProject(id);
                    moduleStatus.DeletebyProject(id);
                    moduleProject.Delete(id);
                    transacction.Commit();
                }
                catch (Exception)
                {
                    transacction.Rollback();
                    throw;
                }
            }
        }
        #endregion

        #region .ListAll
        /// <summary>
        /// Realiza la consulta de todos los proyectos incluyendo inactivos
        /// </summary>
        /// <returns>Lista de entidades proyecto que cumplen con la condición</returns>
        [ExceptionCallHandler()]
        public List<ProjectInfo> ListAll()
        {
            return moduleProject.List(false);
        }

        /// <summary>
        /// Realiza la consulta de todos los proyectos activos
        /// </summary>
        /// <returns>Lista de entidades proyecto que cumplen con la condición</returns>
        [ExceptionCallHandler()]
        public List<ProjectInfo> List()
        {
            return moduleProject.List(true);
        }
        #endregion

        #region Importar

        /// <summary>
        /// Importar un proyecto desde une secuencia de bytes
        /// </summary>
        /// <param name="name">nombre del proyecto</param>
        /// <param name="input">Secuencia de bytes que contiende el xml del proyecto</param>
        [ExceptionCallHandler()]
        [PrincipalPermission(SecurityAction.Demand, Role = "Projects.Add")]
        public void Import(string name, Stream input)
        {
            using (var transacction = context.Database.BeginTransaction())
            {
                try
                {
                    ImportInternal(name, input);
                    transacction.Commit();
                }
                catch (Exception)
                {
                    transacction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Importar un proyecto desde une secuencia de bytes
        /// </summary>
        /// <param name="name">nombre del proyecto</param>
        /// <param name="input">Secuencia de bytes que contiende el xml del proyecto</param>
        /// <returns>id el prpoyecto importado</returns>
        private int ImportInternal(string name, Stream input)
        {
            // Returns 0 when the XML deserializes to null. Import discards the returned id.
            var id = 0;
            var serializer = new XmlSerializer(typeof(ProjectInfo));
            // Malformed XML makes Deserialize throw InvalidOperationException, and the calling
            // method then rolls back.
            var item = (ProjectInfo)serializer.Deserialize(input);
            if (item is null == false)
            {
                // The imported row must be new. Id is reset to 0 so Add creates a row instead of
                // reusing the source id. The caller's name replaces the serialized one. The copy
                // always starts inactive, so the active-only queries leave it out until it is
                // activated.
                item.Id = 0;
                item.Name = name;
                item.IsActive = false;
                // The owner is matched by exact Name among the SearchAll results, and Find returns
                // the first match or null. With no match, the current user becomes the owner.
                var NewUser = moduleUsers.SearchAll(item.UserName).Find(x => x.Name == item.UserName);
                if (NewUser is null == false)
                    item.UserId = NewUser.Id;
                else
                    item.UserId = Generic.GetCurrentUser().Value;
                AddExtended(item);
                id = item.Id;
            }

            return id;
        }

        /// <summary>
        /// Importar un proyecto desde un objeto con todos los datos del proyecto
        /// </summary>
        /// <param name="item">Variable con los datos del proyecto a importar</param>
        private void AddExtended(ProjectInfo item)
        {
            AddInternal(item);
            // An Id still at 0 means no project was created, and then settings, states, fields and
            // approvals are all skipped.
            if (item.Id > 0)
            {
                if (item.Settings is null == false)
                {                
                    // The same three keys removed on export are removed again here, because an
                    // input file or template may still contain them. The import therefore never
                    // writes these keys on the new project.
                    item.Settings.RemoveAll(x => x.Key == "DefaultService");
                    item.Settings.RemoveAll(x => x.Key == "DefaultServiceName");
                    item.Settings.RemoveAll(x => x.Key == "DefaultCategory");

                    // AddbyProject has already run for this project, and each remaining imported
                    // setting is then written with SetValue under the ASMService application code.
                    foreach (var setting in item.Settings)
                        moduleSetting.SetValue(setting.Key, Common.Entities.ApplicationCode.ASMService, setting.Value, item.Id, setting.Type);
                }

                moduleStatus.ImportProject(item);
                moduleFields.ImportProject(item);
                moduleApprovals.ImportProject(item);
            }
        }

        #endregion

        #region .Export
        /// <summary>
        /// Exporta un proyecto
        /// </summary>
        /// <param name="id">id del proyecto que se desea exportar</param>
        /// <param name="output">Secuencia de bytes en donde se genera el archivo xml con el proyecto exportado</param>
        [ExceptionCallHandler()]
        [PrincipalPermission(SecurityAction.Demand, Role = "Projects.GetObject")]
        public void Export(int id, Stream output)
        {
            using (var transacction = context.Database.BeginTransaction())
            {
                try
                {
                    ExportInternal(id, output);
                    transacction.Commit();
                }
                catch (Exception)
                {
                    transacction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Exporta un proyecto
        /// </summary>
        /// <param name="id">id del proyecto que se desea exportar</param>
        /// <param name="output">Secuencia de bytes en donde se genera el archivo xml con el proyecto exportado</param>
        private void ExportInternal(int id, Stream output)
        {
            ProjectInfo item = GetExtendedObject(id);
            if (item is null == false)
            {
                // The overrides drop the ProjectId and ModelId keys and the listed status, color
                // and field-name properties from the XML. The file therefore carries no ids of the
                // source project. Import deserializes without these overrides, so any of these
                // properties absent from the XML keep the default values their classes give them.
                var Overrides = GetOverrides();
                var serializer = new XmlSerializer(typeof(ProjectInfo), Overrides);
                serializer.Serialize(output, item);
            }
        }

        /// <summary>
        /// Obtiene una lista de atributos a ignorar al serializar las entidades
        /// </summary>
        /// <returns>Lista de atributos a ignorar</returns>
        private XmlAttributeOverrides GetOverrides()
        {
            // One XmlAttributes instance marked XmlIgnore is shared by every entry below.
            var attrs = new XmlAttributeOverrides();
            var item = new XmlAttributes
            {
                XmlIgnore = true
            };

            attrs.Add(typeof(StatusInfo), "ProjectId", item);
            attrs.Add(typeof(StatusInfo), "ModelId", item);
            attrs.Add(typeof(StatusInfo), "BackgroundColorRgb", item);
            attrs.Add(typeof(StatusInfo), "BackgroundRGBColor", item);
            attrs.Add(typeof(StatusInfo), "Final", item);
            attrs.Add(typeof(StatusInfo), "IsFinal", item);
            attrs.Add(typeof(StatusInfo), "Initial", item);
            attrs.Add(typeof(StatusInfo), "IsInitial", item);
            attrs.Add(typeof(StatusTransitionInfo), "ModelId", item);
            attrs.Add(typeof(StatusTransitionInfo), "ProjectId", item);
            attrs.Add(typeof(FieldInfo), "ModelId", item);
            attrs.Add(typeof(FieldInfo), "ProjectId", item);
            attrs.Add(typeof(FieldStatusInfo), "StatusName", item);
            attrs.Add(typeof(FieldStatusInfo), "FieldName", item);
            attrs.Add(typeof(FieldStatusInfo), "StringStatusColor", item);
            attrs.Add(typeof(FieldStatusInfo), "StatusColor", item);
            return attrs;
        }

        /// <summary>
        /// obtiene el proyecto con todos sus datos
        /// </summary>
        /// <param name="id">Id del proyecto</param>
        /// <returns>Entidad del proyecto con todas sus relaciones</returns>
        private ProjectInfo GetExtendedObject(int id)
        {
            ProjectInfo value = moduleProject.GetObject(id);
            if (value is null == false)
            {
                // Project-level settings come first, then each category's settings are appended.
                // Every List call must return a non-null list, or AddRange throws. A key present
                // in several categories appears once per category.
                value.Settings = moduleSetting.List(Common.Entities.ApplicationCode.ASMService, value.Id);
                value.Settings.AddRange(moduleSetting.List(Common.Entities.ApplicationCode.ASMService, value.Id, RenlazaType.Incidents));
                value.Settings.AddRange(moduleSetting.List(Common.Entities.ApplicationCode.ASMService, value.Id, RenlazaType.Change));
                value.Settings.AddRange(moduleSetting.List(Common.Entities.ApplicationCode.ASMService, value.Id, RenlazaType.Problem));
                value.Settings.AddRange(moduleSetting.List(Common.Entities.ApplicationCode.ASMService, value.Id, RenlazaType.ServiceCall));
                value.Settings.AddRange(moduleSetting.List(Common.Entities.ApplicationCode.ASMService, value.Id, RenlazaType.Release));
                value.Settings.AddRange(moduleSetting.List(Common.Entities.ApplicationCode.ASMService, value.Id, RenlazaType.Maintenance));
                value.Settings.AddRange(moduleSetting.List(Common.Entities.ApplicationCode.ASMService, value.Id, RenlazaType.Task));
                // Removemos los settings de los servicios para que
                // se tomen los valores por defecto

                value.Settings.RemoveAll(x => x.Key == "DefaultService");
                value.Settings.RemoveAll(x => x.Key == "DefaultServiceName");
                value.Settings.RemoveAll(x => x.Key == "DefaultCategory");

                // Estados
                value.States = moduleStatus.ListbyProject(RenlazaType.Service, value.Id);
                // States, transitions and reasons are assigned from Service, and then the SLA, UC
                // and OLA lists are appended. Each collection in the XML therefore holds all four
                // kinds, in that order, and fields and approvals below follow the same pattern.
                value.Transitions = moduleStatus.ListTransitionsbyProjectExport(RenlazaType.Service, value.Id);
                value.Reasons = moduleStatus.ListReasonbyProject(RenlazaType.Service, value.Id);

                // SLA
                value.States.AddRange(moduleStatus.ListbyProject(RenlazaType.SLA, value.Id));
                value.Transitions.AddRange(moduleStatus.ListTransitionsbyProjectExport(RenlazaType.SLA, value.Id));
                value.Reasons.AddRange(moduleStatus.ListReasonbyProject(RenlazaType.SLA, value.Id));

                // UC
                value.States.AddRange(moduleStatus.ListbyProject(RenlazaType.UC, value.Id));
                value.Transitions.AddRange(moduleStatus.ListTransitionsbyProjectExport(RenlazaType.UC, value.Id));
                value.Reasons.AddRange(moduleStatus.ListReasonbyProject(RenlazaType.UC, value.Id));

                // OLA
                value.States.AddRange(moduleStatus.ListbyProject(RenlazaType.OLA, value.Id));
                value.Transitions.AddRange(moduleStatus.ListTransitionsbyProjectExport(RenlazaType.OLA, value.Id));
                value.Reasons.AddRange(moduleStatus.ListReasonbyProject(RenlazaType.OLA, value.Id));

                // Campos
                // Generico
                value.Fields = moduleFields.ListbyProject(RenlazaType.Service, value.Id);
                value.FieldStatus = moduleFields.ListStatusbyProject(RenlazaType.Service, value.Id);
                value.FieldValues = moduleFields.ListValuesbyProject(RenlazaType.Service, value.Id);

                // SLA
                value.Fields.AddRange(moduleFields.ListbyProject(RenlazaType.SLA, value.Id));
                value.FieldStatus.AddRange(moduleFields.ListStatusbyProject(RenlazaType.SLA, value.Id));
                value.FieldValues.AddRange(moduleFields.ListValuesbyProject(RenlazaType.SLA, value.Id));

                // UC
                value.Fields.AddRange(moduleFields.ListbyProject(RenlazaType.UC, value.Id));
                value.FieldStatus.AddRange(moduleFields.ListStatusbyProject(RenlazaType.UC, value.Id));
                value.FieldValues.AddRange(moduleFields.ListValuesbyProject(RenlazaType.UC, value.Id));

                // OLA
                value.Fields.AddRange(moduleFields.ListbyProject(RenlazaType.OLA, value.Id));
                value.FieldStatus.AddRange(moduleFields.ListStatusbyProject(RenlazaType.OLA, value.Id));
                value.FieldValues.AddRange(moduleFields.ListValuesbyProject(RenlazaType.OLA, value.Id));

                // Aprobaciones
                // Servicios
                value.Approvals = moduleApprovals.ListbyProject(RenlazaType.Service, value.Id);

                // SLA
                value.Approvals.AddRange(moduleApprovals.ListbyProject(RenlazaType.SLA, value.Id));

                // UC
                value.Approvals.AddRange(moduleApprovals.ListbyProject(RenlazaType.UC, value.Id));

                // OLA
                value.Approvals.AddRange(moduleApprovals.ListbyProject(RenlazaType.OLA, value.Id));
            }

            return value;
        }

        #endregion

        #region Clone

        /// <summary>
        /// Clona un proyecto
        /// </summary>
        /// <param name="id">id del proyecto que se desea clonar</param>
        /// <param name="name">nombre de la copia</param>
        /// <returns>id del proyecto recién copiado</returns>
        [PrincipalPermission(SecurityAction.Demand, Role = "Projects.Add")]
        public int Clone(int id, string name)
        {
            int newId = 0;
            using (var transacction = context.Database.BeginTransaction())
            {
                try
                {
                    using (var ms = new MemoryStream())
                    {
                        ExportInternal(id, ms);
                        // Exporting leaves the stream at its end, so it is rewound before the
                        // import reads it. If the source project does not exist, nothing is
                        // written and Deserialize throws on the empty stream. Clone then rolls
                        // back and throws instead of returning 0.
                        ms.Position = 0;
                        // Export and import share one transaction, so a failed import leaves no
                        // partial copy behind.
                        newId = ImportInternal(name, ms);
                    }
                    transacction.Commit();
                }
                catch (Exception)
                {
                    transacction.Rollback();
                    throw;
                }
            }

            return newId;
        }

        #endregion Clone

        #region Templates

        /// <summary>
        /// Crea una plantilla desde un proyecto existente
        /// </summary>
        /// <param name="id">id del proyecto que se desea utilizar para la creación de la plantilla</param>
        /// <param name="name">nombre de la plantilla a crear</param>
        /// <returns>id de la plantilla generada</returns>
        [PrincipalPermission(SecurityAction.Demand, Role = "Projects.GetObject")]
        public int SaveAsTemplate(int id, string name)
        {
            int newId = 0;
            using (var transacction = context.Database.BeginTransaction())
            {
                try
                {
                    using (var ms = new MemoryStream())
                    {
                        ExportInternal(id, ms);
                        // The stream is rewound before it is handed to Templates.Add. For an id
                        // with no project, the stream passed is empty.
                        ms.Position = 0;
                        newId = moduleTemplates.Add(name, RenlazaType.Project, ms);
                    }
                    transacction.Commit();
                }
                catch (Exception)
                {
                    transacction.Rollback();
                    throw;
                }
            }

            return newId;
        }


        /// <summary>
        /// Crea un proyecto desde una plantilla existente
        /// </summary>
        /// <param name="templateId">id de la plantilla que se desea utilizar para la creación del proyecto</param>
        /// <param name="name">nombre del proyecto a crear</param>
        /// <returns>id del proyecto generado</returns>
        [PrincipalPermission(SecurityAction.Demand, Role = "Projects.Add")]
        public int AddFromTemplate(int templateId, string name)
        {
            int newId = 0;
            using (var transacction = context.Database.BeginTransaction())
            {
                try
                {
                    using (var ms = new MemoryStream())
                    {
                        moduleTemplates.Get(templateId, ms);
                        // Get writes the template into the stream and leaves it at the end, so it
                        // is rewound for ImportInternal.
                        ms.Position = 0;
                        newId = ImportInternal(name, ms);
                    }
                    transacction.Commit();
                }
                catch (Exception)
                {
                    transacction.Rollback();
                    throw;
                }
            }

            return newId;
        }
        #endregion Templates
    }
}
