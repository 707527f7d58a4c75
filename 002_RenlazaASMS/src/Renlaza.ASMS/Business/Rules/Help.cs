using System;
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Util;

namespace Renlaza.ASMS.Business.Rules
{
    /// <summary>
    /// Reproductor de la ayuda del usuario actual: recorre los tours de un asistente pagina a pagina y guarda por donde va.
    /// </summary>
    public class Help : IHelp
    {
        #region Miembros

        /// <summary>
        /// Contexto de datos
        /// </summary>
        private readonly BaseContext context;

        /// <summary>
        /// Modulo de tours
        /// </summary>
        private readonly Lazy<TourDAO> lazyModuleTour;

        /// <summary>
        /// Modulo de pasos de los tours
        /// </summary>
        private readonly Lazy<TourStepDAO> lazyModuleStep;

        /// <summary>
        /// Modulo de tours vistos en un recorrido
        /// </summary>
        private readonly Lazy<TourUserDAO> lazyModuleTourUser;

        /// <summary>
        /// Modulo de asistentes
        /// </summary>
        private readonly Lazy<WizardDAO> lazyModuleWizard;

        /// <summary>
        /// Modulo de recorridos de los asistentes por usuario
        /// </summary>
        private readonly Lazy<WizardUserDAO> lazyModuleWizardUser;

        /// <summary>
        /// Modulo de tours
        /// </summary>
        private TourDAO moduleTour { get { return this.lazyModuleTour.Value; } }

        /// <summary>
        /// Modulo de pasos de los tours
        /// </summary>
        private TourStepDAO moduleStep { get { return this.lazyModuleStep.Value; } }

        /// <summary>
        /// Modulo de tours vistos en un recorrido
        /// </summary>
        private TourUserDAO moduleTourUser { get { return this.lazyModuleTourUser.Value; } }

        /// <summary>
        /// Modulo de asistentes
        /// </summary>
        private WizardDAO moduleWizard { get { return this.lazyModuleWizard.Value; } }

        /// <summary>
        /// Modulo de recorridos de los asistentes por usuario
        /// </summary>
        private WizardUserDAO moduleWizardUser { get { return this.lazyModuleWizardUser.Value; } }

        /// <summary>
        /// Usuario actual
        /// </summary>
        private int? currentUser { get { return RenlazaIdentity.Current != null ? RenlazaIdentity.Current.Id : (int?)null; } }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_context">Contexto de datos</param>
        /// <param name="_lazyModuleTour">Modulo de tours</param>
        /// <param name="_lazyModuleStep">Modulo de pasos</param>
        /// <param name="_lazyModuleTourUser">Modulo de tours vistos</param>
        /// <param name="_lazyModuleWizard">Modulo de asistentes</param>
        /// <param name="_lazyModuleWizardUser">Modulo de recorridos por usuario</param>
        public Help(BaseContext _context, Lazy<TourDAO> _lazyModuleTour, Lazy<TourStepDAO> _lazyModuleStep, Lazy<TourUserDAO> _lazyModuleTourUser,
            Lazy<WizardDAO> _lazyModuleWizard, Lazy<WizardUserDAO> _lazyModuleWizardUser)
        {
            this.context = _context;
            this.lazyModuleTour = _lazyModuleTour;
            this.lazyModuleStep = _lazyModuleStep;
            this.lazyModuleTourUser = _lazyModuleTourUser;
            this.lazyModuleWizard = _lazyModuleWizard;
            this.lazyModuleWizardUser = _lazyModuleWizardUser;
        }

        #endregion

        #region Consultas

        /// <summary>
        /// Lista los tours de una pagina
        /// </summary>
        /// <param name="page">Pagina</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<TourInfo> ListTours(string page)
        {
            return this.moduleTour.ListbyPage(page);
        }

        /// <summary>
        /// Lista los tours de los asistentes en curso del usuario, marcando los ya vistos
        /// </summary>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<TourInfo> ListToursbyUser()
        {
            return this.moduleTour.ListbyUser(this.currentUser);
        }

        /// <summary>
        /// Lista los tours de un asistente, marcando los que el usuario vio en su ultimo recorrido
        /// </summary>
        /// <param name="wizardId">Asistente</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<TourInfo> ListToursbyUser(int wizardId)
        {
            return this.moduleTour.ListbyWizardUser(wizardId, this.currentUser);
        }

        /// <summary>
        /// Lista los pasos de los tours de un asistente
        /// </summary>
        /// <param name="wizardId">Asistente</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<TourStepInfo> ListStepsbyWizard(int wizardId)
        {
            return this.moduleStep.ListbyWizard(wizardId);
        }

        /// <summary>
        /// Lista los pasos de los tours de una pagina
        /// </summary>
        /// <param name="page">Pagina</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<TourStepInfo> ListSteps(string page)
        {
            return this.moduleStep.ListbyPage(page);
        }

        /// <summary>
        /// Obtiene el asistente en curso del usuario, con su tour actual
        /// </summary>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public WizardInfo GetWizardbyUser()
        {
            return this.moduleWizard.GetbyUser(this.currentUser);
        }

        /// <summary>
        /// Lista los asistentes activos con el ultimo recorrido del usuario
        /// </summary>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<WizardInfo> ListWizardsbyUser()
        {
            return this.moduleWizard.ListbyUser(this.currentUser);
        }

        #endregion

        #region Recorrido

        /// <summary>
        /// Inicia un recorrido del asistente en su primer tour; termina el recorrido que el usuario tuviera en curso
        /// </summary>
        /// <param name="wizardId">Asistente</param>
        /// <param name="page">Pagina del primer tour</param>
        /// <returns>False si el asistente no tiene tours</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public bool StartWizard(int wizardId, out string page)
        {
            page = null;
            var first = this.moduleTour.ListbyWizard(wizardId).FirstOrDefault();
            if (first == null)
            {
                return false;
            }

            using (var dbContextTransaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    this.StopWizard();
                    this.moduleWizardUser.Add(new WizardUserInfo { WizardId = wizardId, UserId = this.currentUser, TourId = first.Id, StartDate = DateTime.Now, isActive = true });
                    dbContextTransaction.Commit();
                }
                catch (Exception)
                {
                    dbContextTransaction.Rollback();
                    throw;
                }
            }
            page = first.Page;
            return true;
        }

        /// <summary>
        /// Pausa el recorrido en curso
        /// </summary>
        /// <param name="page">Pagina del tour actual</param>
        /// <returns>False si el usuario no tiene un recorrido en curso</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public bool PauseWizard(out string page)
        {
            return this.SetActive(false, out page);
        }

        /// <summary>
        /// Reanuda el recorrido en curso
        /// </summary>
        /// <param name="page">Pagina del tour actual</param>
        /// <returns>False si el usuario no tiene un recorrido en curso</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public bool ResumeWizard(out string page)
        {
            return this.SetActive(true, out page);
        }

        /// <summary>
        /// Marca como visto el tour actual y pasa al siguiente tour del asistente; tras el ultimo, termina el recorrido
        /// </summary>
        /// <param name="page">Pagina del siguiente tour</param>
        /// <returns>False si no hay recorrido en curso o si este termino</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public bool GotoNext(out string page)
        {
            page = null;
            var run = this.moduleWizardUser.GetbyUser(this.currentUser);
            if (run == null)
            {
                return false;
            }

            var tours = this.moduleTour.ListbyWizard(run.WizardId);
            var next = tours.SkipWhile(x => x.Id != run.TourId).Skip(1).FirstOrDefault();

            using (var dbContextTransaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    if (run.TourId.HasValue && !this.moduleTourUser.List(x => x.WizardId == run.Id && x.TourId == run.TourId).Any())
                    {
                        this.moduleTourUser.Add(new TourUserInfo { WizardId = run.Id, TourId = run.TourId });
                    }
                    if (next != null)
                    {
                        run.TourId = next.Id;
                    }
                    else
                    {
                        run.EndDate = DateTime.Now;
                        run.isActive = false;
                    }
                    this.moduleWizardUser.Update(run);
                    dbContextTransaction.Commit();
                }
                catch (Exception)
                {
                    dbContextTransaction.Rollback();
                    throw;
                }
            }

            if (next == null)
            {
                return false;
            }
            page = next.Page;
            return true;
        }

        /// <summary>
        /// Lleva el recorrido en curso a un tour del asistente
        /// </summary>
        /// <param name="tourId">Tour</param>
        /// <param name="page">Pagina del tour</param>
        /// <returns>False si no hay recorrido en curso o el tour no es del asistente</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public bool Goto(int tourId, out string page)
        {
            page = null;
            var run = this.moduleWizardUser.GetbyUser(this.currentUser);
            var tour = run == null ? null : this.moduleTour.ListbyWizard(run.WizardId).FirstOrDefault(x => x.Id == tourId);
            if (tour == null)
            {
                return false;
            }
            run.TourId = tour.Id;
            this.moduleWizardUser.Update(run);
            page = tour.Page;
            return true;
        }

        /// <summary>
        /// Termina el recorrido en curso del usuario
        /// </summary>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void StopWizard()
        {
            var run = this.moduleWizardUser.GetbyUser(this.currentUser);
            if (run != null)
            {
                run.EndDate = DateTime.Now;
                run.isActive = false;
                this.moduleWizardUser.Update(run);
            }
        }

        #endregion

        #region Funciones auxiliares

        /// <summary>
        /// Pausa o reanuda el recorrido en curso
        /// </summary>
        /// <param name="active">True para reanudar</param>
        /// <param name="page">Pagina del tour actual</param>
        /// <returns>False si el usuario no tiene un recorrido en curso</returns>
        private bool SetActive(bool active, out string page)
        {
            page = null;
            var run = this.moduleWizardUser.GetbyUser(this.currentUser);
            if (run == null)
            {
                return false;
            }
            run.isActive = active;
            this.moduleWizardUser.Update(run);
            if (run.TourId.HasValue)
            {
                var tour = this.moduleTour.GetObject(run.TourId.Value);
                page = tour != null ? tour.Page : null;
            }
            return true;
        }

        #endregion
    }
}
