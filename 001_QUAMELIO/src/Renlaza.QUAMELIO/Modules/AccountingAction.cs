/*
 * Turns a rule's string parameters into an accounting record for an item. It parses an optional
 * action type and four optional surcharge and percentage values. When the action type is
 * BillCreate, it builds an ItemAccountingInfo for the context item, saves it through the items
 * module, and copies the returned values back onto that item. Initialize must run before
 * ExecuteAction, because the module is read from the lazy field it sets.
 */
namespace Renlaza.QUAMELIO.Modules
{
    using System;
    using System.Collections.Generic;
    using Renlaza.QUAMELIO.Entities;
    using Renlaza.QUAMELIO.Interfaces;
    using Renlaza.ASMS.Entities;
    using Renlaza.Common;
    using Renlaza.Common.Exceptions;
    using Renlaza.Common.Infraestructure;
    using Microsoft.Practices.Unity;

    /// <summary>
    /// Represent a action for accounting record
    /// </summary>
    public class AccountingAction : RuleActionContext
    {
        /// <summary>
        /// The lazily resolved module.
        /// </summary>
        private Lazy<IItems> lazyModule;

        /// <summary>
        /// Gets the module.
        /// </summary>
        private IItems module
        {
            // lazyModule stays null until Initialize runs, so reading module before then throws;
            // after that, IItems is resolved on first access only.
            get { return this.lazyModule.Value; }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected override void Initialize()
        {
            this.lazyModule = this.Container.Resolve<Lazy<IItems>>();
        }

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="context">Context object.</param>
        /// <param name="parameters">Parameters for the action.</param>
        protected override void ExecuteAction(object context, Dictionary<string, string> parameters)
        {
            try
            {
                var type = context.GetType();

                // These are nullable so that a missing or unparsable parameter stays null instead
                // of becoming zero.
                ActionType? actionTypeId = null;
                int id;
                double value;
                double? costSurcharge = null;
                double? priceSurcharge = null;
                double? costPercentage = null;
                double? pricePercentage = null;

                // For example, "actionTypeId" = "abc" fails TryParse, so actionTypeId stays null
                // and the BillCreate branch below is skipped.
                if (parameters.ContainsKey("actionTypeId")
                    && int.TryParse(parameters["actionTypeId"], out id))
                {
                    actionTypeId = (ActionType)id;
                }

                if (parameters.ContainsKey("projectId"))
                {
                    int.TryParse(parameters["projectId"], out id);
                }

                if (parameters.ContainsKey("costSurcharge")
                    && double.TryParse(parameters["costSurcharge"], out value))
                {
                    costSurcharge = value;
                }

                if (parameters.ContainsKey("priceSurcharge")
                    && double.TryParse(parameters["priceSurcharge"], out value))
                {
                    priceSurcharge = value;
                }

                if (parameters.ContainsKey("costPercentage")
                    && double.TryParse(parameters["costPercentage"], out value))
                {
                    costPercentage = value;
                }

                if (parameters.ContainsKey("pricePercentage")
                    && double.TryParse(parameters["pricePercentage"], out value))
                {
                    pricePercentage = value;
                }

                // A null actionTypeId compares unequal to BillCreate, so nothing is recorded
                // without a valid type.
                if (actionTypeId == ActionType.BillCreate)
                {
                    // The cast throws if context is not an ItemInfo; the catch below receives that
                    // exception.
                    var item = (ItemInfo)context;
                    ItemAccountingInfo accountingInfo = new ItemAccountingInfo();
                    accountingInfo.ItemId = item.Id;
                    accountingInfo.CostSurcharge = costSurcharge;
                    accountingInfo.CostPercentage = costPercentage;
                    accountingInfo.PriceSurcharge = priceSurcharge;
                    accountingInfo.PricePercentage = pricePercentage;
                    // The result of AddAccounting is copied onto the same item instance, so the
                    // caller's context object sees the stored values.
                    Generic.CopyValues(this.module.AddAccounting(accountingInfo), item, null);
                }
            }
            catch (Exception exception)
            {
                // Any failure, including a bad cast or a module error, is passed to
                // ExceptionHandler.
                ExceptionHandler.HandleException(exception);
            }
        }
    }
}
