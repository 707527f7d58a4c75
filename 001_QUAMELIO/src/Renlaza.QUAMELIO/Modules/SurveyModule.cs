/*
 * Extends the base survey module for this application's items. GetContext maps a data concept and
 * type id to an item when the type is one of the item kinds, and GetUser returns that item's
 * customer as the survey user. The static constructor adds the factory extension behind IItems
 * when missing, and Initialize calls the base initializer before resolving IItems.
 */
using Renlaza.QUAMELIO.Factories;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.ASMS.Entities;
using Microsoft.Practices.Unity;
using System;

namespace Renlaza.QUAMELIO.Modules
{
    public class SurveyModule : ASMS.Modules.SurveyModule
    {
        private Lazy<IItems> lazyModuleItems;
        private IItems itemsModule { get { return lazyModuleItems.Value; } }

        static SurveyModule()
        {
            lock (Renlaza.Common.Infraestructure.ApplicationContext.Instance.ApplicationContainer)
            {
                if (!Renlaza.Common.Infraestructure.ApplicationContext.Instance.ApplicationContainer.IsRegistered<IItems>())
                {
                    Renlaza.Common.Infraestructure.ApplicationContext.Instance.ApplicationContainer.AddExtension(new QUAMELIOFactory());
                }
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            this.lazyModuleItems = Container.Resolve<Lazy<IItems>>();
        }

        public override object GetContext(string dataConcept, int? typeId)
        {
            object result = null;
            int dataConceptInt;
            RenlazaType? type = typeId != null ? (RenlazaType?)typeId : null;
            // Returns null when dataConcept is not an integer, typeId is null or the type is not
            // one of the six listed kinds; e.g. ("42", Case) loads item 42.
            if (int.TryParse(dataConcept, out dataConceptInt) && type.HasValue)
            {
                switch (type.Value)
                {
                    case RenlazaType.Case:
                    case RenlazaType.Solicitud:
                    case RenlazaType.Problem:
                    case RenlazaType.Task:
                    case RenlazaType.Change:
                    case RenlazaType.Release:
                        result = itemsModule.GetObject(dataConceptInt);
                        break;
                }
            }
            return result;
        }

        public override UserInfo GetUser(object context)
        {
            UserInfo user = null;
            // Any context that is not an ItemInfo, or an item with no customer id, yields null.
            if (context != null && context is QUAMELIO.Entities.ItemInfo)
            {
                var evalContext = (QUAMELIO.Entities.ItemInfo)context;
                if (evalContext.CustomerId != null)
                {
                    user = this.userModule.GetObject(evalContext.CustomerId.Value);
                }
            }
            return user;
        }
    }
}
