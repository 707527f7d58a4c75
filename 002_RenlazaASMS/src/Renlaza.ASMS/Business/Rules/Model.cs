/*
 * Manages process models and everything attached to them: states, transitions, fields, interfaces,
 * times, tasks, profiles and approvals, each delegated to its own collaborator. Public change
 * methods open a transaction on the shared context, and the private or Internal helpers run inside
 * the caller's transaction. Export loads every related list into one ModelInfo and serializes it
 * as XML. Import deserializes that XML, adds a new model, then hands the same object to each
 * collaborator's ImportModel in turn. Clone and SaveAsTemplate reuse that path through an
 * in-memory stream, and AddFromTemplate reverses it.
 */
namespace Renlaza.ASMS.Business.Rules
{
    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Data.Context;
    using Renlaza.ASMS.Entities;
    using Renlaza.ASMS.Exceptions;
    using Renlaza.ASMS.Interfaces;
    using Renlaza.Common.Exceptions;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Serialization;

    /// <summary>
    /// Modelos de proceso de cada tipo de item: su flujo de estados, campos, interfaces, tiempos, tareas, perfiles y
    /// aprobaciones. Un modelo se exporta como xml con todo su contenido y se importa, clona o guarda como plantilla
    /// desde ese xml.
    /// </summary>
    /// <seealso cref="Renlaza.ASMS.Interfaces.IModel" />
    public class Model : IModel
    {
        #region Attributes

        /// <summary>
        /// Every transaction in this class begins on this context, so the collaborators' writes are
        /// committed or rolled back together only if they share it.
        /// </summary>
        private readonly BaseContext context;
        /// <summary>
        /// Each collaborator is wrapped in Lazy and resolved on first use through the properties
        /// below, so a query such as GetObject never builds the nine collaborators it does not
        /// need.
        /// </summary>
        private readonly Lazy<ModelDAO> lazyModuleModel;
        private readonly Lazy<ApprovalDAO> lazyModuleApproval;
        private readonly Lazy<IStatus> lazyModuleStatus;
        private readonly Lazy<IFields> lazyModuleFields;
        private readonly Lazy<IInterfaces> lazyModuleInterfaces;
        private readonly Lazy<ITimes> lazyModuleTimes;
        private readonly Lazy<ITask> lazyModuleTask;
        private readonly Lazy<IModelProfiles> lazyModuleProfiles;
        private readonly Lazy<ITemplates> lazyModuleTemplates;

        private ModelDAO moduleModel
        {
            get { return lazyModuleModel.Value; }
        }

        private ApprovalDAO moduleApproval
        {
            get { return lazyModuleApproval.Value; }
        }

        private IStatus moduleStatus
        {
            get { return lazyModuleStatus.Value; }
        }

        private IFields moduleFields
        {
            get { return lazyModuleFields.Value; }
        }

        private IInterfaces moduleInterfaces
        {
            get { return lazyModuleInterfaces.Value; }
        }

        private ITimes moduleTimes
        {
            get { return lazyModuleTimes.Value; }
        }

        private ITask moduleTask
        {
            get { return lazyModuleTask.Value; }
        }

        private IModelProfiles moduleProfiles
        {
            get { return lazyModuleProfiles.Value; }
        }

        private ITemplates moduleTemplates
        {
            get { return lazyModuleTemplates.Value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Model"/> class.
        /// </summary>
        public Model(
            BaseContext _context,
            Lazy<ModelDAO> _lazyModuleModel,
            Lazy<ApprovalDAO> _lazyModuleApproval,
            Lazy<IStatus> _lazyModuleStatus,
            Lazy<IFields> _lazyModuleFields,
            Lazy<IInterfaces> _lazyModuleInterfaces,
            Lazy<ITimes> _lazyModuleTimes,
            Lazy<ITask> _lazyModuleTask,
            Lazy<IModelProfiles> _lazyModuleProfiles,
            Lazy<ITemplates> _lazyModuleTemplates)
        {
            context = _context;
            lazyModuleModel = _lazyModuleModel;
            lazyModuleApproval = _lazyModuleApproval;
            lazyModuleStatus = _lazyModuleStatus;
            lazyModuleFields = _lazyModuleFields;
            lazyModuleInterfaces = _lazyModuleInterfaces;
            lazyModuleTimes = _lazyModuleTimes;
            lazyModuleTask = _lazyModuleTask;
            lazyModuleProfiles = _lazyModuleProfiles;
            lazyModuleTemplates = _lazyModuleTemplates;
        }

        #endregion

        #region Queries

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public ModelInfo GetObject(int id)
        {
            return moduleModel.GetObject(id);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<ModelInfo> List()
        {
            return moduleModel.List();
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<ModelInfo> ListbyType(RenlazaType type)
        {
            return moduleModel.ListbyType(type);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public ModelInfo GetbyName(RenlazaType type, string name)
        {
            return moduleModel.GetbyName(type, name);
        }

        /// <summary>
        /// Obtiene el modelo que una categoría usa para un tipo de item.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public ModelInfo GetDefault(int categoryId, RenlazaType type)
        {
            // The category and item type together select one model, and Status.ListPath uses this
            // same lookup to find the flow it walks.
            return moduleModel.GetDefault(categoryId, type);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<ModelInfo> Search(string text)
        {
            return moduleModel.Search(text);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<ModelInfo> SearchbyType(string text, RenlazaType type)
        {
            return moduleModel.SearchbyType(text, type);
        }

        #endregion

        #region Changes

        /// <summary>
        /// Agrega un modelo con los campos, interfaces y tiempos integrados de su tipo y un perfil por defecto.
        /// </summary>
        /// <param name="item">Modelo</param>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Add(ModelInfo item)
        {
            // The model row, its built-in children and its default profile are created in one
            // transaction, so a failure in any step leaves no half-built model.
            using (var tran = context.Database.BeginTransaction())
            {
                try
                {
                    // This must run first, because the following calls read item.Id and rely on
                    // moduleModel.Add to assign it.
                    AddInternal(item);
                    // The profile can only be created once the model id exists, so the model is
                    // saved a second time to store the returned ProfileId.
                    item.ProfileId = moduleProfiles.AddbyModel(item.Type, item.Id);
                    moduleModel.Update(item);
                    tran.Commit();
                }
                catch (Exception)
                {
                    // The transaction is rolled back, and the bare throw rethrows the original
                    // exception with its stack trace.
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Agrega un modelo con los campos, interfaces y tiempos integrados de su tipo.
        /// </summary>
        private void AddInternal(ModelInfo item)
        {
            moduleModel.Add(item);
            moduleFields.AddbyModel(item.Type, item.Id);
            moduleInterfaces.AddbyModel(item.Type, item.Id);
            moduleTimes.AddbyModel(item.Type, item.Id);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Update(ModelInfo item)
        {
            moduleModel.Update(item);
        }

        /// <summary>
        /// Elimina un modelo con todo su contenido.
        /// </summary>
        /// <param name="id">Id del modelo</param>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Delete(int id)
        {
            using (var tran = context.Database.BeginTransaction())
            {
                try
                {
                    // Dependent records are removed before the model row, which is deleted last,
                    // once nothing carrying its id is left.
                    moduleTask.DeletebyModel(id);
                    moduleTimes.DeletebyModel(id);
                    moduleInterfaces.DeletebyModel(id);
                    moduleFields.DeletebyModel(id);
                    // Approvals have no bulk delete here, so their ids are listed by ModelId and
                    // each one is deleted separately.
                    foreach (var approvalId in moduleApproval.ListSearchIds(x => x.ModelId == id))
                    {
                        moduleApproval.Delete(approvalId);
                    }
                    // With the Status implementation, this removes each state's reasons,
                    // transitions and per-status settings without recalculating initial and final
                    // states, since the whole flow is going away.
                    moduleStatus.DeletebyModel(id);
                    moduleProfiles.DeletebyModel(id);
                    moduleModel.Delete(id);
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        #endregion

        #region Import and export

        /// <summary>
        /// Importa un modelo exportado con <see cref="Export"/>.
        /// </summary>
        /// <param name="name">Nombre del modelo importado</param>
        /// <param name="input">Xml del modelo</param>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Import(string name, Stream input)
        {
            using (var tran = context.Database.BeginTransaction())
            {
                try
                {
                    ImportInternal(name, input);
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Agrega el modelo leído del xml con todo su contenido.
        /// </summary>
        /// <returns>Id del modelo importado</returns>
        private int ImportInternal(string name, Stream input)
        {
            // The overrides must match the ones used by Export, or the members that Export skips
            // would be expected here or read differently.
            var item = (ModelInfo)new XmlSerializer(typeof(ModelInfo), GetOverrides()).Deserialize(input);
            // Id 0 makes moduleModel.Add insert a new row instead of overwriting the exported
            // model. The caller's name replaces the exported one, and the copy is never marked
            // built-in.
            item.Id = 0;
            item.Name = name;
            item.IsBuiltin = false;

            // Unlike Add, no default profile is created through AddbyModel, because the profiles
            // come from the XML in the next call.
            AddInternal(item);
            moduleProfiles.ImportModel(item);
            // Status.ImportModel adds the states, transitions and reasons, then rewrites old state
            // and reason ids in FieldStatus, InterfaceStatus, TimeStatus, Times, TaskStatus and
            // Approvals. The importers after it, and the approval loop, therefore see the new ids,
            // so this call must stay ahead of them. For example, an exported state 12 re-added as
            // 57 turns a FieldStatus with StatusId 12 into 57.
            moduleStatus.ImportModel(item);
            moduleFields.ImportModel(item);
            moduleInterfaces.ImportModel(item);
            moduleTimes.ImportModel(item);
            moduleTask.ImportModel(item);
            // Approval ids are cleared so they insert as new rows. Each approval is tied to the
            // new model, with ProjectId null, and takes its type from the model.
            foreach (var approval in item.Approvals)
            {
                approval.Id = null;
                approval.ModelId = item.Id;
                approval.ProjectId = null;
                approval.Type = item.Type;
                moduleApproval.Add(approval);
            }
            // The model row is saved again after all importers have run, so changes they made to
            // item are persisted.
            moduleModel.Update(item);

            // Clone and AddFromTemplateInternal return this id to their callers.
            return item.Id;
        }

        /// <summary>
        /// Exporta un modelo como xml con todo su contenido.
        /// </summary>
        /// <param name="id">Id del modelo</param>
        /// <param name="output">Salida del xml</param>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Export(int id, Stream output)
        {
            ExportInternal(id, output);
        }

        private void ExportInternal(int id, Stream output)
        {
            // Each list below is stored on the same ModelInfo, so one serialization writes the
            // whole model.
            var item = moduleModel.GetObject(id);
            item.States = moduleStatus.ListbyModel(item.Type, id);
            // The export variant also includes the entry transitions into initial states, which
            // the plain model listing leaves out, so the flow can be rebuilt on import.
            item.Transitions = moduleStatus.ListTransitionsbyModelExport(item.Type, id);
            item.Reasons = moduleStatus.ListReasonbyModel(item.Type, id);
            item.Fields = moduleFields.ListbyModel(item.Type, id);
            item.FieldStatus = moduleFields.ListStatusbyModel(item.Type, id);
            item.FieldValues = moduleFields.ListValuesbyModel(item.Type, id);
            item.Interfaces = moduleInterfaces.ListbyModel(id, item.Type);
            item.InterfaceStatus = moduleInterfaces.ListStatusbyModel(item.Type, id);
            item.Times = moduleTimes.ListbyModel(id);
            item.TimeStatus = moduleTimes.ListStatusbyModel(id);
            item.Tasks = moduleTask.ListTasksbyModel(id);
            item.TaskStatus = moduleTask.ListStatusbyModel(id);
            item.TaskPredecessors = moduleTask.ListDependenciesbyModel(id);
            item.Approvals = moduleApproval.ListbyModel(item.Type, id);
            item.Profiles = moduleProfiles.ListbyModel(item.Type, id);

            // XmlSerializer writes to the caller's stream and leaves it open and positioned at its
            // end.
            new XmlSerializer(typeof(ModelInfo), GetOverrides()).Serialize(output, item);
        }

        /// <summary>
        /// Miembros que no van en el xml: los que se calculan de otros.
        /// </summary>
        private static XmlAttributeOverrides GetOverrides()
        {
            // One XmlIgnore instance is shared by every entry, and it drops colour strings and the
            // initial and final flags, which are derived from other data. When states are re-added
            // on import, their initial and final flags are recalculated from the transitions.
            var attrs = new XmlAttributeOverrides();
            var ignore = new XmlAttributes { XmlIgnore = true };

            attrs.Add(typeof(StatusInfo), "BackgroundRGBColor", ignore);
            attrs.Add(typeof(StatusInfo), "IsInitial", ignore);
            attrs.Add(typeof(StatusInfo), "IsFinal", ignore);
            attrs.Add(typeof(TimeInfo), "Priorities", ignore);
            attrs.Add(typeof(FieldStatusInfo), "StatusColor", ignore);
            attrs.Add(typeof(FieldStatusInfo), "StringStatusColor", ignore);
            attrs.Add(typeof(InterfaceStatusInfo), "StatusColor", ignore);
            attrs.Add(typeof(InterfaceStatusInfo), "StringStatusColor", ignore);
            attrs.Add(typeof(TimeStatusInfo), "StatusColor", ignore);
            attrs.Add(typeof(TimeStatusInfo), "StringStatusColor", ignore);
            attrs.Add(typeof(TaskStatusInfo), "StatusColor", ignore);
            attrs.Add(typeof(TaskStatusInfo), "StringStatusColor", ignore);
            attrs.Add(typeof(ApprovalInfo), "StatusColor", ignore);
            attrs.Add(typeof(ApprovalInfo), "StringStatusColor", ignore);
            return attrs;
        }

        /// <summary>
        /// Copia un modelo con todo su contenido.
        /// </summary>
        /// <param name="id">Id del modelo</param>
        /// <param name="name">Nombre de la copia</param>
        /// <returns>Id de la copia</returns>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public int Clone(int id, string name)
        {
            // Export and import run in one transaction, so a failure while importing leaves no
            // partial copy.
            int newId = 0;
            using (var tran = context.Database.BeginTransaction())
            {
                try
                {
                    using (var ms = new MemoryStream())
                    {
                        ExportInternal(id, ms);
                        // Writing leaves the stream at its end. Without rewinding to 0,
                        // deserialization would start at the end and find no XML.
                        ms.Position = 0;
                        // The copy gets new ids for all of its content, while the source model is
                        // only read.
                        newId = ImportInternal(name, ms);
                    }
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }

            return newId;
        }

        /// <summary>
        /// Guarda un modelo como plantilla de su tipo.
        /// </summary>
        /// <param name="id">Id del modelo</param>
        /// <param name="name">Nombre de la plantilla</param>
        /// <returns>Id de la plantilla</returns>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public int SaveAsTemplate(int id, string name)
        {
            int newId = 0;
            using (var tran = context.Database.BeginTransaction())
            {
                try
                {
                    using (var ms = new MemoryStream())
                    {
                        ExportInternal(id, ms);
                        ms.Position = 0;
                        // The model is read a second time only to file the template under the
                        // model's item type.
                        newId = moduleTemplates.Add(name, moduleModel.GetObject(id).Type, ms);
                    }
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }

            return newId;
        }

        /// <summary>
        /// Agrega un modelo desde una plantilla.
        /// </summary>
        /// <param name="templateId">Id de la plantilla</param>
        /// <param name="name">Nombre del modelo</param>
        /// <returns>Id del modelo</returns>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public int AddFromTemplate(int templateId, string name)
        {
            int newId = 0;
            using (var tran = context.Database.BeginTransaction())
            {
                try
                {
                    // The Internal variant holds the work, so callers that already own a
                    // transaction can call it directly without nesting a second one.
                    newId = AddFromTemplateInternal(templateId, name);
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }

            return newId;
        }

        /// <summary>
        /// Agrega un modelo desde una plantilla dentro de la transacción en curso.
        /// </summary>
        /// <param name="templateId">Id de la plantilla</param>
        /// <param name="name">Nombre del modelo</param>
        /// <returns>Id del modelo</returns>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public int AddFromTemplateInternal(int templateId, string name)
        {
            // No transaction is opened here, so the caller's transaction must cover the whole
            // import.
            using (var ms = new MemoryStream())
            {
                // The template's stored XML is written into the memory stream, which is then
                // rewound and imported exactly as an exported model would be.
                moduleTemplates.Get(templateId, ms);
                ms.Position = 0;
                return ImportInternal(name, ms);
            }
        }

        #endregion
    }
}
