using System;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Infraestructure;
using Microsoft.Practices.Unity;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.QUAMELIO.Factories;
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Entities;

namespace Renlaza.QUAMELIO.Modules
{
    /// <summary>
    /// Clase encargada del modulo del temporizador del QUAMELIO
    /// </summary>
    public class TimeModule : ASMS.Modules.TimeModule
    {
        #region Properties

        /// <summary>
        /// Instancia algunas funciones del modulo de items
        /// </summary>
        private Lazy<ASMS.Interfaces.IEvaluable> lazyModuleItems;

        /// <summary>
        /// Propiedad para acceder al modulo de items
        /// </summary>
        private ASMS.Interfaces.IEvaluable itemsModule
        {
            get
            {
                return lazyModuleItems.Value;
            }
        }

        #endregion

        /// <summary>
        /// Constructor de Interfaces
        /// </summary>
        static TimeModule()
        {
            // The container is shared, so the IItems check and AddExtension run under its lock.
            // This keeps the factory from being added twice by code that locks the same container.
            lock (ApplicationContext.Instance.ApplicationContainer)
            {
                if (!ApplicationContext.Instance.ApplicationContainer.IsRegistered<IItems>())
                    ApplicationContext.Instance.ApplicationContainer.AddExtension(new QUAMELIOFactory());
            }
        }

        #region Overridden Methods

        /// <summary>
        /// Metodo de inicializacion
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // Lazy, so the items module is only built on the first rule evaluation.
            lazyModuleItems = Container.Resolve<Lazy<ASMS.Interfaces.IEvaluable>>(RenlazaType.Incident.ToString());
        }

        /// <summary>
        /// Metodo encargado de evaluar las reglas por evento del temporizador 
        /// </summary>
        /// <param name="changed"></param>
        public override void EvalueteRules(List<TimeDataInfo> changed)
        {
            try
            {                
                // Each item id is passed once, even when several timer entries changed for the
                // same item. Any error, including a null list, is handled by the Agility policy
                // and not rethrown.
                List<int> Items = changed.Select(item => item.ItemId).Distinct().ToList();
                itemsModule.EvaluateRules(Items);

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, PolicyType.Agility);
            }
        }

        #endregion


    }
}
