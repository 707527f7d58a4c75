using System;
using System.Collections.Generic;

using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.ASMS.Entities;
using Renlaza.Common.Entities;
using Microsoft.Practices.Unity;

namespace Renlaza.QUAMELIO.Modules
{
    /// <summary>
    /// Compiled action for the operations with DB
    /// </summary>
    public class CompiledAction : ASMS.Modules.CompiledAction
    {
        /// <summary>
        /// Gets or sets the module item.
        /// </summary>
        /// <value>The module item.</value>
        readonly Lazy<IItems> lazyModuleItem;

        /// <summary>
        /// Gets or sets the module event.
        /// </summary>
        /// <value>The module event.</value>
        readonly Lazy<IEvents> lazyModuleEvent;

        /// <summary>
        /// Gets or sets the module item.
        /// </summary>
        /// <value>The module item.</value>
        IItems moduleItem { get { return this.lazyModuleItem.Value; } }

        /// <summary>
        /// Gets or sets the module event.
        /// </summary>
        /// <value>The module event.</value>
        IEvents moduleEvent { get { return this.lazyModuleEvent.Value; } }

        /// <summary>
        /// Gets or sets the module service.
        /// </summary>
        /// <value>The module service.</value>
        readonly Lazy<IService> lazyModuleService;

        /// <summary>
        /// Gets or sets the module service.
        /// </summary>
        /// <value>The module service.</value>
        IService moduleService { get { return this.lazyModuleService.Value; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompiledAction"/> class.
        /// </summary>
        public CompiledAction()
        {
            // Resolving Lazy wrappers defers building each module until first use, so a call to
            // UpdateDB only builds the one module its context type needs.
            this.lazyModuleItem = this.Container.Resolve<Lazy<IItems>>();
            this.lazyModuleService = this.Container.Resolve<Lazy<IService>>();
            this.lazyModuleEvent = this.Container.Resolve<Lazy<IEvents>>();
        }

        /// <summary>
        /// Actualiza los datos en BD.
        /// </summary>
        /// <param name="context">Contexto con el cual se ejecutara la regla.</param>
        /// <param name="parameters">Valores de la regla.</param>
        public override void UpdateDB(object context, Dictionary<string, string> parameters)
        {
            var type = context.GetType();
            // Dispatch is on the bare runtime type name, without namespace. Any other name falls
            // through and nothing is written. Each cast assumes the context with that name is the
            // cast type; if it is not, an InvalidCastException is thrown.
            switch (type.Name)
            {
                case "ItemOpened":
                    {
                        var item = (ItemInfo)context;
                        // The timestamp is set before Update so the stored row carries it.
                        item.ModifiedDate = DateTime.Now;
                        // The values returned by Update are copied back onto the caller's object,
                        // so the context reflects what was persisted.
                        this.moduleItem.Update(item).CopyValues(item);
                        break;
                    }
                case "ServiceOpenedInfo":
                    {
                        var service = (ServiceInfo)context;
                        service.ModifiedDate = DateTime.Now;
                        this.moduleService.Update(service).CopyValues(service);
                        break;
                    }
                case "EventOpenedInfo":
                    {
                        var eventDetail = (EventInfo)context;
                        eventDetail.ModifiedDate = DateTime.Now;
                        this.moduleEvent.Update(eventDetail).CopyValues(eventDetail);
                        break;
                    }
            }
        }
    }
}
