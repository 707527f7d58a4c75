using System;
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Exceptions;

namespace Renlaza.ASMS.Business.Rules
{
    /// <summary>
    /// Aprobaciones de los registros: cuando un registro llega a un estado con aprobaciones configuradas (en su proyecto
    /// o en su modelo) se abre una votacion con sus aprobadores, a quienes se avisa por correo.
    /// </summary>
    public class Approvals : IApprovals
    {
        #region Miembros

        /// <summary>
        /// Contexto de datos
        /// </summary>
        private readonly BaseContext context;

        /// <summary>
        /// Modulo de aprobaciones (configuracion)
        /// </summary>
        private readonly Lazy<ApprovalDAO> lazyModuleApproval;

        /// <summary>
        /// Modulo de grupos aprobadores
        /// </summary>
        private readonly Lazy<ApprovalGroupDAO> lazyModuleGroup;

        /// <summary>
        /// Modulo de votaciones abiertas
        /// </summary>
        private readonly Lazy<ApprovalOpenedDataDAO> lazyModuleData;

        /// <summary>
        /// Modulo de votos de las votaciones abiertas
        /// </summary>
        private readonly Lazy<ApprovalOpenedDetailDAO> lazyModuleDetail;

        /// <summary>
        /// Modulo de usuarios
        /// </summary>
        private readonly Lazy<IUser> lazyModuleUser;

        /// <summary>
        /// Modulo de correo
        /// </summary>
        private readonly Lazy<IMail> lazyModuleMail;

        /// <summary>
        /// Modulo de aprobaciones (configuracion)
        /// </summary>
        private ApprovalDAO moduleApproval { get { return this.lazyModuleApproval.Value; } }

        /// <summary>
        /// Modulo de grupos aprobadores
        /// </summary>
        private ApprovalGroupDAO moduleGroup { get { return this.lazyModuleGroup.Value; } }

        /// <summary>
        /// Modulo de votaciones abiertas
        /// </summary>
        private ApprovalOpenedDataDAO moduleData { get { return this.lazyModuleData.Value; } }

        /// <summary>
        /// Modulo de votos de las votaciones abiertas
        /// </summary>
        private ApprovalOpenedDetailDAO moduleDetail { get { return this.lazyModuleDetail.Value; } }

        /// <summary>
        /// Modulo de usuarios
        /// </summary>
        private IUser moduleUser { get { return this.lazyModuleUser.Value; } }

        /// <summary>
        /// Modulo de correo
        /// </summary>
        private IMail moduleMail { get { return this.lazyModuleMail.Value; } }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_context">Contexto de datos</param>
        /// <param name="_lazyModuleApproval">Modulo de aprobaciones</param>
        /// <param name="_lazyModuleGroup">Modulo de grupos aprobadores</param>
        /// <param name="_lazyModuleData">Modulo de votaciones abiertas</param>
        /// <param name="_lazyModuleDetail">Modulo de votos</param>
        /// <param name="_lazyModuleUser">Modulo de usuarios</param>
        /// <param name="_lazyModuleMail">Modulo de correo</param>
        public Approvals(BaseContext _context, Lazy<ApprovalDAO> _lazyModuleApproval, Lazy<ApprovalGroupDAO> _lazyModuleGroup,
            Lazy<ApprovalOpenedDataDAO> _lazyModuleData, Lazy<ApprovalOpenedDetailDAO> _lazyModuleDetail,
            Lazy<IUser> _lazyModuleUser, Lazy<IMail> _lazyModuleMail)
        {
            this.context = _context;
            this.lazyModuleApproval = _lazyModuleApproval;
            this.lazyModuleGroup = _lazyModuleGroup;
            this.lazyModuleData = _lazyModuleData;
            this.lazyModuleDetail = _lazyModuleDetail;
            this.lazyModuleUser = _lazyModuleUser;
            this.lazyModuleMail = _lazyModuleMail;
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Lista las aprobaciones de un tipo configuradas en un proyecto
        /// </summary>
        /// <param name="type">Tipo de registro</param>
        /// <param name="projectId">Proyecto</param>
        /// <returns>Aprobaciones</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<ApprovalInfo> ListbyProject(RenlazaType type, int projectId)
        {
            return this.moduleApproval.ListbyProject(type, projectId);
        }

        /// <summary>
        /// Abre las votaciones de las aprobaciones activas del estado del registro (las de su proyecto y las de su modelo).
        /// Votan los usuarios de los grupos aprobadores, los de los grupos del servicio con el perfil de la aprobacion,
        /// el jefe del responsable y el jefe del cliente si la aprobacion lo pide. A cada aprobador se le avisa con la
        /// plantilla y el servidor de la aprobacion; un correo que falla no detiene la votacion.
        /// </summary>
        /// <param name="itemId">Registro</param>
        /// <param name="stateId">Estado al que llego</param>
        /// <param name="type">Tipo de registro</param>
        /// <param name="projectId">Proyecto</param>
        /// <param name="modelId">Modelo</param>
        /// <param name="item">Registro, para los campos de la plantilla</param>
        /// <param name="serviceId">Servicio del registro</param>
        /// <param name="customerId">Cliente del registro</param>
        /// <param name="responsibleId">Responsable del registro</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void AddbyItem(int itemId, int stateId, RenlazaType type, int? projectId, int? modelId, object item, int? serviceId, int? customerId, int? responsibleId)
        {
            var approvals = new List<ApprovalInfo>();
            if (projectId.HasValue)
            {
                approvals.AddRange(this.moduleApproval.ListbyState(stateId, type, projectId, null));
            }
            if (modelId.HasValue)
            {
                approvals.AddRange(this.moduleApproval.ListbyState(stateId, type, null, modelId));
            }

            foreach (var approval in approvals)
            {
                var voters = this.ListVoters(approval, serviceId, customerId, responsibleId);
                if (voters.Count == 0)
                {
                    continue;
                }

                var data = new ApprovalOpenedDataInfo { ApprovalId = approval.Id, ItemId = itemId, ItemType = type, StatusId = stateId, ApprovalDate = DateTime.Now };
                this.moduleData.Add(data);
                foreach (var voter in voters)
                {
                    this.moduleDetail.Add(new ApprovalOpenedDetailInfo { ResultId = data.Id, UserId = voter.Key, GroupId = voter.Value });
                }

                // La lista de aprobaciones no trae la plantilla ni el servidor: se leen de la aprobacion guardada
                var stored = this.moduleApproval.GetObject(approval.Id.Value);
                if (stored.TemplateId.HasValue && stored.ServerId.HasValue)
                {
                    this.Notify(stored, voters.Keys, item);
                }
            }
        }

        /// <summary>
        /// Pasa los votos pendientes del usuario ausente de la regla de reasignacion al usuario que la configuracion
        /// (por grupo y tipo de registro) indica; si este ya vota en la misma votacion, solo se quita el voto del ausente.
        /// </summary>
        /// <param name="routing">Regla de reasignacion</param>
        /// <param name="configs">Configuracion de la regla para aprobaciones</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void Route(RoutingInfo routing, List<RoutingConfigInfo> configs)
        {
            var pending = (from x in this.context.ApprovalOpenedDetails
                           join y in this.context.ApprovalOpenedDatas on x.ResultId equals y.Id
                           where x.UserId == routing.UserId && !x.Result.HasValue && !y.Result.HasValue
                           select new { x, y.ItemType }).ToList();

            foreach (var vote in pending)
            {
                var config = configs.Find(x => x.GroupId == vote.x.GroupId && (!x.CaseType.HasValue || x.CaseType == vote.ItemType));
                if (config == null || !config.UserId.HasValue || config.UserId == routing.UserId)
                {
                    continue;
                }

                using (var dbContextTransaction = this.context.Database.BeginTransaction())
                {
                    try
                    {
                        var resultId = vote.x.ResultId;
                        this.moduleDetail.Delete(vote.x);
                        if (!this.moduleDetail.List(x => x.ResultId == resultId && x.UserId == config.UserId).Any())
                        {
                            this.moduleDetail.Add(new ApprovalOpenedDetailInfo { ResultId = resultId, GroupId = vote.x.GroupId, UserId = config.UserId });
                        }
                        dbContextTransaction.Commit();
                    }
                    catch (Exception)
                    {
                        dbContextTransaction.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Elimina las votaciones abiertas de un registro con sus votos
        /// </summary>
        /// <param name="itemId">Registro</param>
        /// <param name="type">Tipo de registro</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void DeletebyItem(int itemId, RenlazaType type)
        {
            foreach (var data in this.moduleData.List(x => x.ItemId == itemId && x.ItemType == type))
            {
                this.moduleDetail.DeletebyResult(data.Id);
                this.moduleData.Delete(data);
            }
        }

        /// <summary>
        /// Crea en el proyecto importado las aprobaciones que trae
        /// </summary>
        /// <param name="item">Proyecto importado</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void ImportProject(ProjectInfo item)
        {
            if (item.Approvals == null)
            {
                return;
            }
            foreach (var approval in item.Approvals)
            {
                approval.Id = null;
                approval.ProjectId = item.Id;
                approval.ModelId = null;
                this.moduleApproval.Add(approval);
            }
        }

        #endregion

        #region Funciones auxiliares

        /// <summary>
        /// Aprobadores de una votacion: usuario y grupo por el que vota (uno por usuario)
        /// </summary>
        /// <param name="approval">Aprobacion</param>
        /// <param name="serviceId">Servicio del registro</param>
        /// <param name="customerId">Cliente del registro</param>
        /// <param name="responsibleId">Responsable del registro</param>
        /// <returns>Grupo por usuario</returns>
        private Dictionary<int, int?> ListVoters(ApprovalInfo approval, int? serviceId, int? customerId, int? responsibleId)
        {
            var groups = this.moduleGroup.List(x => x.ApprovalId == approval.Id).Select(x => x.GroupId).ToList();
            if (serviceId.HasValue && approval.ProfileId.HasValue)
            {
                groups.AddRange(this.context.ServiceGroupOpeneds
                    .Where(x => x.ServiceId == serviceId.Value && x.ProfileId == approval.ProfileId.Value)
                    .Select(x => x.GroupId)
                    .ToList());
            }

            var voters = new Dictionary<int, int?>();
            foreach (var member in this.context.UserGroups.Where(x => groups.Contains(x.GroupId)).OrderBy(x => x.GroupId).ThenBy(x => x.UserId).ToList())
            {
                if (!voters.ContainsKey(member.UserId))
                {
                    voters.Add(member.UserId, member.GroupId);
                }
            }

            foreach (var subordinate in new[] { approval.SpecialistBossApprove ? responsibleId : null, approval.CustomerBossApprove ? customerId : null })
            {
                var user = subordinate.HasValue ? this.moduleUser.GetObject(subordinate.Value) : null;
                if (user != null && user.ChiefId.HasValue && !voters.ContainsKey(user.ChiefId.Value))
                {
                    voters.Add(user.ChiefId.Value, null);
                }
            }
            return voters;
        }

        /// <summary>
        /// Avisa a los aprobadores por correo
        /// </summary>
        /// <param name="approval">Aprobacion (plantilla y servidor)</param>
        /// <param name="userIds">Aprobadores</param>
        /// <param name="item">Registro, para los campos de la plantilla</param>
        private void Notify(ApprovalInfo approval, IEnumerable<int> userIds, object item)
        {
            foreach (var userId in userIds)
            {
                try
                {
                    var user = this.moduleUser.GetObject(userId);
                    var mail = this.moduleMail.GetMail(approval.TemplateId, approval.ServerId);
                    if (user == null || user.Email == null || mail == null)
                    {
                        continue;
                    }
                    mail.Receiver = user.Email.Trim();
                    mail.Subject = Generic.ReplaceText(item, Generic.ReplaceText(user, mail.Subject, "User"));
                    mail.Body = Generic.ReplaceText(item, Generic.ReplaceText(user, mail.Body, "User"));
                    this.moduleMail.SendMail(mail);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(ex, PolicyType.BusinessComponent);
                }
            }
        }

        #endregion
    }
}
