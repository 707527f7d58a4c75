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
    /// Reglas de negocio de los tours de ayuda: tours, sus pasos y su lugar en los asistentes.
    /// </summary>
    public class Tours : ITours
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
        /// Modulo de tours de los asistentes
        /// </summary>
        private readonly Lazy<WizardTourDAO> lazyModuleWizardTour;

        /// <summary>
        /// Modulo de tours
        /// </summary>
        private TourDAO moduleTour { get { return this.lazyModuleTour.Value; } }

        /// <summary>
        /// Modulo de pasos de los tours
        /// </summary>
        private TourStepDAO moduleStep { get { return this.lazyModuleStep.Value; } }

        /// <summary>
        /// Modulo de tours de los asistentes
        /// </summary>
        private WizardTourDAO moduleWizardTour { get { return this.lazyModuleWizardTour.Value; } }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_context">Contexto de datos</param>
        /// <param name="_lazyModuleTour">Modulo de tours</param>
        /// <param name="_lazyModuleStep">Modulo de pasos</param>
        /// <param name="_lazyModuleWizardTour">Modulo de tours de los asistentes</param>
        public Tours(BaseContext _context, Lazy<TourDAO> _lazyModuleTour, Lazy<TourStepDAO> _lazyModuleStep, Lazy<WizardTourDAO> _lazyModuleWizardTour)
        {
            this.context = _context;
            this.lazyModuleTour = _lazyModuleTour;
            this.lazyModuleStep = _lazyModuleStep;
            this.lazyModuleWizardTour = _lazyModuleWizardTour;
        }

        #endregion

        #region Tours

        /// <summary>
        /// Lista los tours
        /// </summary>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<TourInfo> List()
        {
            return this.moduleTour.List();
        }

        /// <summary>
        /// Actualiza un tour
        /// </summary>
        /// <param name="item">Tour</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void Update(TourInfo item)
        {
            this.moduleTour.Update(item);
        }

        /// <summary>
        /// Adiciona un tour
        /// </summary>
        /// <param name="item">Tour</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void Add(TourInfo item)
        {
            this.moduleTour.Add(item);
        }

        /// <summary>
        /// Elimina un tour con sus pasos y lo saca de los asistentes
        /// </summary>
        /// <param name="tourId">Identificador del tour</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void Delete(int tourId)
        {
            using (var dbContextTransaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    foreach (var step in this.moduleStep.ListbyTour(tourId))
                    {
                        this.moduleStep.Delete(step);
                    }
                    foreach (var wizardTour in this.moduleWizardTour.List(x => x.TourId == tourId))
                    {
                        this.moduleWizardTour.Delete(wizardTour);
                    }
                    this.moduleTour.Delete(tourId);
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
        /// Obtiene un tour
        /// </summary>
        /// <param name="id">Identificador</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public TourInfo GetObject(int id)
        {
            return this.moduleTour.GetObject(id);
        }

        /// <summary>
        /// Busca los tours activos por nombre o descripcion
        /// </summary>
        /// <param name="filter">Texto a buscar</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<TourInfo> ListSearch(string filter)
        {
            return this.moduleTour.Search(filter).Where(x => x.isActive).ToList();
        }

        /// <summary>
        /// Busca los tours por nombre o descripcion
        /// </summary>
        /// <param name="filter">Texto a buscar</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<TourInfo> Search(string filter)
        {
            return this.moduleTour.Search(filter);
        }

        /// <summary>
        /// Busca los tours que no estan en un asistente
        /// </summary>
        /// <param name="filter">Texto a buscar</param>
        /// <param name="wizardId">Asistente</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<TourInfo> SearchnoWizard(string filter, int wizardId)
        {
            return this.moduleTour.SearchnoWizard(filter, wizardId);
        }

        /// <summary>
        /// Lista los tours de una pagina
        /// </summary>
        /// <param name="page">Pagina</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<TourInfo> ListbyPage(string page)
        {
            return this.moduleTour.ListbyPage(page);
        }

        /// <summary>
        /// Lista los tours de los asistentes en curso de un usuario, marcando los ya vistos
        /// </summary>
        /// <param name="userId">Usuario</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<TourInfo> ListbyUser(int userId)
        {
            return this.moduleTour.ListbyUser(userId);
        }

        #endregion

        #region Asistentes

        /// <summary>
        /// Lista los tours de un asistente en su orden
        /// </summary>
        /// <param name="wizardId">Asistente</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<TourInfo> ListbyWizard(int wizardId)
        {
            return this.moduleTour.ListbyWizard(wizardId);
        }

        /// <summary>
        /// Adiciona un tour al final de un asistente
        /// </summary>
        /// <param name="wizardId">Asistente</param>
        /// <param name="tourId">Tour</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void AddWizard(int wizardId, int tourId)
        {
            this.moduleWizardTour.Add(new WizardTourInfo { WizardId = wizardId, TourId = tourId, Order = this.moduleWizardTour.GetOrder(wizardId) + 1 });
        }

        /// <summary>
        /// Saca un tour de un asistente
        /// </summary>
        /// <param name="wizardId">Asistente</param>
        /// <param name="tourId">Tour</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void DeleteWizard(int wizardId, int tourId)
        {
            this.moduleWizardTour.Delete(wizardId, tourId);
        }

        /// <summary>
        /// Cambia el orden de un tour en un asistente
        /// </summary>
        /// <param name="wizardId">Asistente</param>
        /// <param name="tourId">Tour</param>
        /// <param name="order">Orden</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void UpdateOrder(int wizardId, int tourId, int order)
        {
            var item = this.moduleWizardTour.GetObject(wizardId, tourId);
            if (item != null)
            {
                item.Order = order;
                this.moduleWizardTour.Update(item);
            }
        }

        #endregion

        #region Pasos

        /// <summary>
        /// Lista los pasos de los tours de una pagina
        /// </summary>
        /// <param name="page">Pagina</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<TourStepInfo> ListStepByPage(string page)
        {
            return this.moduleStep.ListbyPage(page);
        }

        /// <summary>
        /// Lista los pasos de los tours de los asistentes de un usuario
        /// </summary>
        /// <param name="userId">Usuario</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<TourStepInfo> ListStepByUser(int userId)
        {
            return this.moduleStep.ListbyUser(userId);
        }

        /// <summary>
        /// Lista los pasos de un tour en su orden
        /// </summary>
        /// <param name="tourId">Tour</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<TourStepInfo> ListStepByTour(int tourId)
        {
            return this.moduleStep.ListbyTour(tourId);
        }

        /// <summary>
        /// Adiciona un paso al final de su tour
        /// </summary>
        /// <param name="item">Paso</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void AddStep(TourStepInfo item)
        {
            item.Order = this.moduleStep.GetOrder(item.TourId) + 1;
            this.moduleStep.Add(item);
        }

        /// <summary>
        /// Actualiza un paso
        /// </summary>
        /// <param name="item">Paso</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void UpdateStep(TourStepInfo item)
        {
            this.moduleStep.Update(item);
        }

        /// <summary>
        /// Elimina un paso
        /// </summary>
        /// <param name="identity">Identificador del paso</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void DeleteStep(int identity)
        {
            this.moduleStep.Delete(identity);
        }

        /// <summary>
        /// Obtiene un paso
        /// </summary>
        /// <param name="identity">Identificador del paso</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public TourStepInfo GetStep(int identity)
        {
            return this.moduleStep.GetObject(identity);
        }

        /// <summary>
        /// Cambia el orden de un paso en su tour
        /// </summary>
        /// <param name="stepId">Paso</param>
        /// <param name="order">Orden</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void UpdateStepOrder(int stepId, int order)
        {
            var step = this.moduleStep.GetObject(stepId);
            if (step != null)
            {
                step.Order = order;
                this.moduleStep.Update(step);
            }
        }

        #endregion
    }
}
