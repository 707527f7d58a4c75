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
    /// Reglas de negocio de los asistentes de ayuda (secuencias de tours).
    /// </summary>
    public class Wizards : IWizards
    {
        #region Miembros

        /// <summary>
        /// Contexto de datos
        /// </summary>
        private readonly BaseContext context;

        /// <summary>
        /// Modulo de asistentes
        /// </summary>
        private readonly Lazy<WizardDAO> lazyModuleWizard;

        /// <summary>
        /// Modulo de tours de los asistentes
        /// </summary>
        private readonly Lazy<WizardTourDAO> lazyModuleWizardTour;

        /// <summary>
        /// Modulo de asistentes
        /// </summary>
        private WizardDAO moduleWizard { get { return this.lazyModuleWizard.Value; } }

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
        /// <param name="_lazyModuleWizard">Modulo de asistentes</param>
        /// <param name="_lazyModuleWizardTour">Modulo de tours de los asistentes</param>
        public Wizards(BaseContext _context, Lazy<WizardDAO> _lazyModuleWizard, Lazy<WizardTourDAO> _lazyModuleWizardTour)
        {
            this.context = _context;
            this.lazyModuleWizard = _lazyModuleWizard;
            this.lazyModuleWizardTour = _lazyModuleWizardTour;
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Lista los asistentes
        /// </summary>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<WizardInfo> List()
        {
            return this.moduleWizard.List();
        }

        /// <summary>
        /// Actualiza un asistente
        /// </summary>
        /// <param name="item">Asistente</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void Update(WizardInfo item)
        {
            this.moduleWizard.Update(item);
        }

        /// <summary>
        /// Adiciona un asistente
        /// </summary>
        /// <param name="item">Asistente</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void Add(WizardInfo item)
        {
            this.moduleWizard.Add(item);
        }

        /// <summary>
        /// Elimina un asistente y su lista de tours
        /// </summary>
        /// <param name="tourId">Identificador del asistente</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void Delete(int tourId)
        {
            using (var dbContextTransaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    this.moduleWizardTour.DeletebyWizard(tourId);
                    this.moduleWizard.Delete(tourId);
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
        /// Obtiene un asistente
        /// </summary>
        /// <param name="id">Identificador</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public WizardInfo GetObject(int id)
        {
            return this.moduleWizard.GetObject(id);
        }

        /// <summary>
        /// Busca los asistentes activos por nombre o descripcion
        /// </summary>
        /// <param name="filter">Texto a buscar</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<WizardInfo> ListSearch(string filter)
        {
            return this.moduleWizard.Search(filter).Where(x => x.isActive).ToList();
        }

        /// <summary>
        /// Busca los asistentes por nombre o descripcion
        /// </summary>
        /// <param name="filter">Texto a buscar</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<WizardInfo> Search(string filter)
        {
            return this.moduleWizard.Search(filter);
        }

        /// <summary>
        /// Lista los asistentes activos con el ultimo recorrido que el usuario hizo de cada uno
        /// </summary>
        /// <param name="userId">Usuario</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<WizardInfo> ListbyUser(int userId)
        {
            return this.moduleWizard.ListbyUser(userId);
        }

        #endregion
    }
}
