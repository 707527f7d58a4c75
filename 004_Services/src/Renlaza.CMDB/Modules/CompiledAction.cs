using System;

using Renlaza.Common.Infraestructure;

using System.Collections.Generic;
using Renlaza.ASMS.Entities;

using Renlaza.CMDB.Entities;

using Microsoft.Practices.Unity;

using Renlaza.CMDB.Interfaces;

namespace Renlaza.CMDB.Modules
{
    /// <summary>
    /// Modelo de acción Configuration Items para acciones de ejecución actualizacion en DB
    /// </summary>
    public class CompiledAction : Renlaza.ASMS.Modules.CompiledAction
    {

        #region Interfaces

        private readonly Lazy<ICI> lazyModule;

        private ICI module
        {
            get => this.lazyModule.Value;
        }

        #endregion

        /// <summary>
        /// Inicializa las propiedades de la instancia <see cref="CompiledAction"/>
        /// </summary>
        public CompiledAction()
        {
            this.lazyModule = ((RuleActionContext)this).Container.Resolve<Lazy<ICI>>();
        }

        public override void UpdateDB(object context, Dictionary<string, string> parameters)
        {
            var self = context.GetType();

            // Only CIOpenedInfo contexts are saved. Any other context is left untouched.
            if (self.Name == "CIOpenedInfo")
            {
                var item = (CIInfo)context;

                // The values returned by Update are copied back into the context, so later actions
                // see what was saved.
                CIInfo aux = module.Update(item);

                Generic.CopyValues(
                     aux, // origen
                     item // destino
                     );
            }
        }
    }
}
