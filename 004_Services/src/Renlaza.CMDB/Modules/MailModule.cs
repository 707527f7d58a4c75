/*
 * Builds the context object for a mail task from its parameters. GetContext parses typeId and
 * itemId and, only for the Audit type, fetches that record through the audit module resolved in
 * Initialize. Any other type, or a missing or unparseable value, returns null.
 */
using System;
using System.Collections.Generic;
using Renlaza.Common.Entities;
using Renlaza.Common.Infraestructure;

using Renlaza.ASMS.Entities;
using Renlaza.CMDB.Entities;

using Microsoft.Practices.Unity;
using Renlaza.CMDB.Interfaces;

namespace Renlaza.CMDB.Modules
{
    /// <summary>
    /// Clase para mail module
    /// </summary>
    public class MailModule : Renlaza.ASMS.Modules.MailModule
    {
        #region Interfaces

        private Lazy<IAudit> lazyModuleAudit;

        private IAudit mailAudit
        {
            get => this.lazyModuleAudit.Value;
        }

        #endregion Interfaces


        /// <summary>
        /// Inicializa el modulo
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // Only the Lazy wrapper is resolved here; the IAudit instance is created on first use
            // in GetContext.
            this.lazyModuleAudit = ((TaskContext)this).Container.Resolve<Lazy<IAudit>>();
        }

        public override Object GetContext(Dictionary<string, string> parameters)
        {
            Object context = null;

            RenlazaType? type = null;
            int? itemId = null;

            if (parameters.ContainsKey("typeId"))
            {
                if (Int32.TryParse(parameters["typeId"], out int typeId))
                {
                    type = (RenlazaType)typeId;
                }
            }

            if (parameters.ContainsKey("itemId"))
            {
                if (Int32.TryParse(parameters["itemId"], out int _itemId))
                {
                    itemId = _itemId;
                }
            }

            // Both values must parse: a typeId of Audit with itemId 7 returns the audit with id 7,
            // while an itemId of abc returns null.
            if (type != null && itemId != null)
            {
                switch (type)
                {
                    case RenlazaType.Audit:
                        context = this.mailAudit.Get((int)itemId);
                        break;
                    default:
                        break;
                }
            }

            return context;
        }
    }
}
