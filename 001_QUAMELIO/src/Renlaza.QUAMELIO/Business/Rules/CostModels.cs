/*
 * Holds the service rules for cost models: it passes create, read, update, delete and list calls
 * for models and their detail lines to two DAOs, and it turns a model's detail lines into an
 * item's cost and price. The DAOs and the cost centers module are held in Lazy wrappers, so each
 * is built only when a method first touches it. The public Calculate loads every detail line of
 * the item's model and splits them into a cost set and a price set. It runs the private Calculate
 * on each set, then applies the percentage and surcharge adjustments from the accounting record.
 * AddAcounting then reads whatever Price and Cost are on the item, such as those set by Calculate,
 * and posts them as income and expense records to cost centers.
 */
namespace Renlaza.QUAMELIO.Business.Rules
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Permissions;
    using Renlaza.QUAMELIO.Data.Access;
    using Renlaza.QUAMELIO.Data.Context;
    using Renlaza.QUAMELIO.Entities;
    using Renlaza.QUAMELIO.Interfaces;
    using Renlaza.ASMS.Exceptions;
    using Renlaza.ASMS.Interfaces;
    using Renlaza.Common.Exceptions;

    /// <summary>
    /// Class with the base rules of the module.
    /// </summary>
    public class CostModels : ICostModels
    {
        /// <summary>
        /// The module model
        /// </summary>
        private readonly Data.Context.QUAMELIOContext context;
        /// <summary>
        /// The wrapper is evaluated only through moduleModel, so the DAO is built on the first
        /// method that calls it and reused after that.
        /// </summary>
        private readonly Lazy<CostModelDAO> lazyModuleModel;
        private CostModelDAO moduleModel => lazyModuleModel.Value;

        /// <summary>
        /// The module model detail
        /// </summary>
        private readonly Lazy<CostModelDetailDAO> lazyModuleModelDetail;
        private CostModelDetailDAO moduleModelDetail => lazyModuleModelDetail.Value;

        /// <summary>
        /// The module CostCenters
        /// </summary>
        private readonly Lazy<ICostCenters> lazyModuleCostCenters;
        /// <summary>
        /// Only AddAcounting uses the cost centers module, so calls that never post accounting
        /// records never build it.
        /// </summary>
        private ICostCenters moduleCostCenters => lazyModuleCostCenters.Value;

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CostModels" /> class.
        /// </summary>
        /// <param name="_context">The data context.</param>
        /// <param name="_lazyModuleModel">The current module model.</param>
        /// <param name="_lazyModuleModelDetail">The current module model detail.</param>
        /// <param name="_lazyModuleCostCenters">The cost centers module.</param>
        public CostModels(QUAMELIOContext _context,
            Lazy<CostModelDAO> _lazyModuleModel,
            Lazy<CostModelDetailDAO> _lazyModuleModelDetail,
            Lazy<ICostCenters> _lazyModuleCostCenters)
        {
            // The constructor only stores the wrappers and reads none of their values, so building
            // this class does not build any DAO.
            context = _context;
            lazyModuleModel = _lazyModuleModel;
            lazyModuleModelDetail = _lazyModuleModelDetail;
            lazyModuleCostCenters = _lazyModuleCostCenters;
        }
        #endregion
        #region custom methods

        /// <summary>
        /// Creates a new model of cost registry.
        /// </summary>
        /// <param name="item">model of cost information</param>
        [ExceptionCallHandler(PolicyType.ServiceLayer)]
        [PrincipalPermission(SecurityAction.Demand, Role = "CostModels.Add")]
        public void Add(CostModelInfo item)
        {
            // The PrincipalPermission demand is checked before the body runs, so a caller without
            // the CostModels.Add role gets a security exception and nothing is added.
            this.moduleModel.Add(item);
        }

        /// <summary>
        /// Creates a new detail of cost registry.
        /// </summary>
        /// <param name="item">detail of cost information</param>
        [ExceptionCallHandler(PolicyType.ServiceLayer)]
        public void AddDetail(CostModelDetailInfo item)
        {
            // This method carries no role demand, so any caller reaches the detail DAO directly.
            this.moduleModelDetail.Add(item);
        }

        /// <summary>
        /// Updates an existing model registry.
        /// </summary>
        /// <param name="item">model of cost information</param>
        [ExceptionCallHandler(PolicyType.ServiceLayer)]
        [PrincipalPermission(SecurityAction.Demand, Role = "CostModels.Update")]
        public void Update(CostModelInfo item)
        {
            this.moduleModel.Update(item);
        }

        /// <summary>
        /// Updates an existing detail registry.
        /// </summary>
        /// <param name="item">details of cost information</param>
        [ExceptionCallHandler(PolicyType.ServiceLayer)]
        public void UpdateDetail(CostModelDetailInfo item)
        {
            this.moduleModelDetail.Update(item);
        }

        /// <summary>
        /// Deletes an existing model registry.
        /// </summary>
        /// <param name="modelId">model person identifier</param>
        [PrincipalPermission(SecurityAction.Demand, Role = "CostModels.Delete")]
        public void Delete(int modelId)
        {
            // The transaction is opened on the shared context, and both deletes run inside it so
            // they are committed together or not at all.
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    // The model's detail lines are removed before the model itself, so no detail
                    // is left pointing at a model id that no longer exists.
                    moduleModelDetail.DeletebyModel(modelId);
                    moduleModel.Delete(modelId);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    // On any failure the transaction is rolled back, and the exception is rethrown
                    // unchanged so the caller still sees the original error.
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Deletes an existing detail registry.
        /// </summary>
        /// <param name="identity">detail model identifier</param>
        [ExceptionCallHandler(PolicyType.ServiceLayer)]
        public void DeleteDetail(int identity)
        {
            this.moduleModelDetail.Delete(identity);
        }

        /// <summary>
        /// Gets an existing model registry.
        /// </summary>
        /// <param name="modelid">model person identifier</param>
        /// <returns>return cost model information</returns>
        [ExceptionCallHandler(PolicyType.ServiceLayer)]
        [PrincipalPermission(SecurityAction.Demand, Role = "CostModels.GetObject")]
        public CostModelInfo GetObject(int modelid)
        {
            return this.moduleModel.GetObject(modelid);
        }

        /// <summary>
        /// Gets an existing detail registry.
        /// </summary>
        /// <param name="identity">detail model identifier</param>
        /// <returns>return detail model information</returns>
        [ExceptionCallHandler(PolicyType.ServiceLayer)]
        public CostModelDetailInfo GetDetail(int identity)
        {
            return this.moduleModelDetail.GetObject(identity);
        }

        /// <summary>
        /// List models by project.
        /// </summary>
        /// <param name="projectId">id project</param>
        /// <returns>return list of models by project</returns>
        [ExceptionCallHandler(PolicyType.ServiceLayer)]
        public List<CostModelInfo> ListbyProject(int projectId)
        {
            return this.moduleModel.ListbyProject(projectId);
        }

        /// <summary>
        /// list models by search by project.
        /// </summary>
        /// <param name="text">text to search</param>
        /// <param name="projectId">id project</param>
        /// <returns>return list of models</returns>
        [ExceptionCallHandler(PolicyType.ServiceLayer)]
        public List<CostModelInfo> SearchbyProject(string text, int projectId)
        {
            return this.moduleModel.SearchbyProject(text, projectId);
        }

        /// <summary>
        /// list of detail model by model.
        /// </summary>
        /// <param name="modelId">id model</param>
        /// <param name="type">detail model type</param>
        /// <returns>return list of detail models</returns>
        [ExceptionCallHandler(PolicyType.ServiceLayer)]
        public List<CostModelDetailInfo> ListbyModel(int modelId, CostModelDetailType type)
        {
            // This returns the detail lines of one detail type only, and the overload below also
            // filters by model type and item type.
            return this.moduleModelDetail.ListbyModel(modelId, type);
        }


        /// <summary>
        /// list of detail model by model.
        /// </summary>
        /// <param name="modelId">id model</param>
        /// <param name="type">detail model type</param>
        /// <param name="modelType">cost model type</param>
        /// <param name="itemType">cost model item type</param>
        /// <returns>return list of detail models</returns>
        [ExceptionCallHandler(PolicyType.ServiceLayer)]
        public List<CostModelDetailInfo> ListbyModel(int modelId, CostModelDetailType type, Entities.CostModelType modelType, CostModelItemType itemType)
        {
            return this.moduleModelDetail.ListbyModel(modelId, type, modelType, itemType);
        }


        /// <summary>
        /// Builds one total in three passes over the detail lines. First the fixed BaseTikect
        /// amounts, then the variable amounts, which together make the base. Last come the fixed
        /// and percentage surcharges, which match the item's attributes. For example, take
        /// BaseTikect 10, a VariableEffort of 30 with Effort 90 (30*90/60 = 45), and a VariableCost
        /// of 10 with item.Cost 200 (10*200/100 = 20). The base is then 75. A 20
        /// PercentageSurcharge adds 15 and a 5 Surcharge adds 5, giving 95.
        /// </summary>
        private double Calculate(ItemInfo item, ItemAccountingInfo accounting, List<CostModelDetailInfo> costs)
        {
            double value = 0;
            // Service work items match Service detail lines, and every other item type matches
            // Item detail lines.
            var itemType = item.Type == Ranges.WorkItemType.Service ? CostModelItemType.Service : CostModelItemType.Item;
            // Fixed and variable lines are filtered by item type. The surcharge lines further down
            // are not, so they apply to both kinds of item.
            var itemsfixedDetail = costs.FindAll(x => x.Type == CostModelDetailType.Fixed && x.ItemType == itemType);
            var costs1 = costs.FindAll(x => x.Type == CostModelDetailType.Variable && x.ItemType == itemType);
            foreach (CostModelDetailInfo fee in itemsfixedDetail)
            {
                // A line with no Value adds nothing. Fixed lines whose unit is not BaseTikect are
                // also ignored, because only that case is handled below.
                if (fee.Value.HasValue)
                {
                    switch (fee.Unit)
                    {
                        case CostModelDetailUnit.BaseTikect:
                            // add the base amount
                            value += (double)fee.Value.Value;
                            break;
                        default:
                            break;
                    }
                }
            }

            foreach (CostModelDetailInfo fee in costs1)
            {
                if (fee.Value.HasValue)
                {
                    switch (fee.Unit)
                    {
                        case CostModelDetailUnit.VariableEffort:
                            // The fee is charged per 60 units of Effort: a fee of 30 with Effort
                            // 120 adds 60. If Effort is null the line adds nothing.
                            if (item.Effort.HasValue)
                            {
                                // multiply by the amount of hours consumed
                                value += (double)fee.Value.Value * item.Effort.Value / 60;
                            }
                            break;
                        case CostModelDetailUnit.VariableOperativeCost:
                            // accounting is dereferenced here without a null check, so a null
                            // accounting record throws when a line of this unit exists.
                            if (accounting.Cost.HasValue)
                            {
                                // Multiply the cost amount per percentage
                                value += (double)fee.Value.Value * accounting.Cost.Value / 100;
                            }
                            break;
                        case CostModelDetailUnit.VariableCost:
                            // This reads the Cost already on the item. When the public Calculate
                            // computes the price, item.Cost has already been replaced with the new
                            // cost, so a price line of this unit is a percentage of the new cost.
                            if (item.Cost.HasValue)
                            {
                                // Multiply the cost amount per percentage
                                value += (double)fee.Value.Value * item.Cost.Value / 100;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
          
            // The base is taken once, before any surcharge, so every percentage surcharge applies
            // to the same base and they do not compound. For example, two 10% surcharges on a base
            // of 100 add 10 each, giving 120, not 121.
            double baseValue = value;
            var surchargeCosts = costs.FindAll(x => x.Type == CostModelDetailType.Surcharge || x.Type == CostModelDetailType.PercentageSurcharge);
            foreach (CostModelDetailInfo fee in surchargeCosts)
            {
                // A surcharge line needs both a Value and a SurchargeId. Without either it is
                // skipped, because there is nothing to add or nothing to match against.
                if (fee.Value.HasValue && fee.SurchargeId.HasValue)
                {
                    switch (fee.Unit)
                    {
                        case CostModelDetailUnit.Company:
                            if (item.CompanyId == fee.SurchargeId.Value)
                            {
                                if (fee.Type == CostModelDetailType.Surcharge)
                                {
                                    value += (double)fee.Value.Value;
                                }
                                else if (fee.Type == CostModelDetailType.PercentageSurcharge)
                                {
                                    value += (double)fee.Value.Value * baseValue / 100;
                                }
                            }
                            break;
                        case CostModelDetailUnit.City:
                            // Without a customer there is no city to compare, so the loop moves to
                            // the next fee instead of dereferencing null.
                            if (item.Customer == null)
                            {
                                continue;
                            }
                            if (item.Customer.CityId == fee.SurchargeId.Value)
                            {
                                if (fee.Type == CostModelDetailType.Surcharge)
                                {
                                    value += (double)fee.Value.Value;
                                }
                                else if (fee.Type == CostModelDetailType.PercentageSurcharge)
                                {
                                    value += (double)fee.Value.Value * baseValue / 100;
                                }
                            }
                            break;
                        case CostModelDetailUnit.Country:
                            // As with City, an item without a customer skips country-based
                            // surcharges.
                            if (item.Customer == null)
                            {
                                continue;
                            }
                            if (item.Customer.CountryId == fee.SurchargeId.Value)
                            {
                                if (fee.Type == CostModelDetailType.Surcharge)
                                {
                                    value += (double)fee.Value.Value;
                                }
                                else if (fee.Type == CostModelDetailType.PercentageSurcharge)
                                {
                                    value += (double)fee.Value.Value * baseValue / 100;
                                }
                            }
                            break;
                        case CostModelDetailUnit.Customer:
                            // Customer surcharges compare the item's own CustomerId, so they do
                            // not need the Customer object to be loaded.
                            if (item.CustomerId == fee.SurchargeId.Value)
                            {
                                if (fee.Type == CostModelDetailType.Surcharge)
                                {
                                    value += (double)fee.Value.Value;
                                }
                                else if (fee.Type == CostModelDetailType.PercentageSurcharge)
                                {
                                    value += (double)fee.Value.Value * baseValue / 100;
                                }
                            }
                            break;
                        case CostModelDetailUnit.Sla:
                            if (item.SlaId == fee.SurchargeId.Value)
                            {
                                if (fee.Type == CostModelDetailType.Surcharge)
                                {
                                    value += (double)fee.Value.Value;
                                }
                                else if (fee.Type == CostModelDetailType.PercentageSurcharge)
                                {
                                    value += (double)fee.Value.Value * baseValue / 100;
                                }
                            }
                            break;
                        case CostModelDetailUnit.Uc:
                            if (item.UcId == fee.SurchargeId.Value)
                            {
                                if (fee.Type == CostModelDetailType.Surcharge)
                                {
                                    value += (double)fee.Value.Value;
                                }
                                else if (fee.Type == CostModelDetailType.PercentageSurcharge)
                                {
                                    value += (double)fee.Value.Value * baseValue / 100;
                                }
                            }
                            break;
                        case CostModelDetailUnit.Ola:
                            if (item.OlaId == fee.SurchargeId.Value)
                            {
                                if (fee.Type == CostModelDetailType.Surcharge)
                                {
                                    value += (double)fee.Value.Value;
                                }
                                else if (fee.Type == CostModelDetailType.PercentageSurcharge)
                                {
                                    value += (double)fee.Value.Value * baseValue / 100;
                                }
                            }
                            break;
                        case CostModelDetailUnit.Ci:
                            if (item.CiId == fee.SurchargeId.Value)
                            {
                                if (fee.Type == CostModelDetailType.Surcharge)
                                {
                                    value += (double)fee.Value.Value;
                                }
                                else if (fee.Type == CostModelDetailType.PercentageSurcharge)
                                {
                                    value += (double)fee.Value.Value * baseValue / 100;
                                }
                            }
                            break;
                        case CostModelDetailUnit.Provider:
                            if (item.ProviderId == fee.SurchargeId.Value)
                            {
                                if (fee.Type == CostModelDetailType.Surcharge)
                                {
                                    value += (double)fee.Value.Value;
                                }
                                else if (fee.Type == CostModelDetailType.PercentageSurcharge)
                                {
                                    value += (double)fee.Value.Value * baseValue / 100;
                                }
                            }
                            break;
                        case CostModelDetailUnit.Unit:
                            if (item.UnitId == fee.SurchargeId.Value)
                            {
                                if (fee.Type == CostModelDetailType.Surcharge)
                                {
                                    value += (double)fee.Value.Value;
                                }
                                else if (fee.Type == CostModelDetailType.PercentageSurcharge)
                                {
                                    value += (double)fee.Value.Value * baseValue / 100;
                                }
                            }
                            break;
                        // Units with no case here, including the fixed and variable units, add
                        // nothing even when they appear on a surcharge line.
                        default:
                            break;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// update item cost per effort
        /// </summary>
        /// <param name="item">item to assign information</param>
        /// <param name="accounting">regioster effort information</param>
        public void Calculate(ItemInfo item, ItemAccountingInfo accounting)
        {
            // A null item leaves everything unchanged. accounting is not null-checked and is
            // dereferenced on the next line.
            if (item != null)
            {
                // The effort is copied onto the item before any calculation, so VariableEffort
                // lines use the newly recorded effort. A null effort keeps the item's existing
                // value.
                if (accounting.Effort != null)
                {
                    item.Effort = accounting.Effort;
                }

                // An item with no cost model keeps its existing Cost and Price untouched.
                if (item.CostModelId != null)
                {
                    var costs = moduleModelDetail.ListbyModel(item.CostModelId.Value);
                    // Detail lines are split by model type, so the same model yields two separate
                    // totals. Lines whose model type is neither Cost nor Price are used by
                    // neither.
                    var costsCost = costs.Where(x => x.ModelType == CostModelType.Cost).ToList();
                    var costsPrice = costs.Where(x => x.ModelType == CostModelType.Price).ToList();
                    item.Cost = Calculate(item, accounting, costsCost);
                    // CostPercentage is applied as a fraction, not divided by 100. For example, a
                    // cost of 95 with 0.1 becomes 104.5, and a CostSurcharge of 5 then makes it
                    // 109.5; the surcharge is added after the percentage, so it is not scaled.
                    if (accounting.CostPercentage != null)
                    {
                        item.Cost = item.Cost + item.Cost * accounting.CostPercentage.Value;
                    }
                    if (accounting.CostSurcharge != null)
                    {
                        item.Cost = item.Cost + accounting.CostSurcharge.Value;
                    }
                    // The price is computed after item.Cost has been overwritten, so price lines
                    // based on VariableCost use the adjusted cost from the steps above.
                    item.Price = Calculate(item, accounting, costsPrice);
                    if (accounting.PricePercentage != null)
                    {
                        // PricePercentage is also a fraction applied before PriceSurcharge,
                        // mirroring the cost adjustments.
                        item.Price = item.Price + item.Price * accounting.PricePercentage.Value;
                    }
                    if (accounting.PriceSurcharge != null)
                    {
                        item.Price = item.Price + accounting.PriceSurcharge.Value;
                    }
                }
            }

        }

        /// <summary>
        /// adding the acounting record
        /// </summary>
        /// <param name="item">costs information</param>
        /// <param name="now">time registration</param>
        public void AddAcounting(ItemInfo item, DateTime now)
        {
            // A null item posts nothing.
            if (item != null)
            {
                // Items of type Project are never posted to cost centers; only other item types
                // get income or expense records.
                if (item.Type != ASMS.Entities.RenlazaType.Project)
                {
                    // Price is nullable, so a null Price compares as not greater than zero and no
                    // income record is created. Zero or negative prices are skipped too.
                    if (item.Price > 0)
                    {
                        // Income is posted only when the item has an income center to receive it.
                        if (item.IncomeCenterId.HasValue)
                        {
                            ASMS.Entities.CostInfo cost = new ASMS.Entities.CostInfo();
                            cost.CostCenterId = item.IncomeCenterId.Value;
                            cost.Date = now;
                            // Both records share a name built from the item's project-scoped id
                            // and its subject, so the income and expense entries of one item can
                            // be matched by name.
                            cost.Name = item.IdbyProject + ": " + item.Subject;
                            // Casting double to decimal throws OverflowException for NaN, infinity
                            // or values outside the decimal range.
                            cost.Value = (decimal)item.Price.Value;
                            cost.Type = ASMS.Entities.CostType.Income;
                            // Each record is sent in its own AddCost call, with no transaction
                            // around the pair, so the income record may already be stored when the
                            // expense call fails.
                            moduleCostCenters.AddCost(cost, now);
                        }
                    }
                    // Expense posting follows the same rules as income: a positive Cost and a
                    // CostCenterId are both required.
                    if (item.Cost > 0)
                    {
                        if (item.CostCenterId.HasValue)
                        {
                            ASMS.Entities.CostInfo cost = new ASMS.Entities.CostInfo();
                            cost.CostCenterId = item.CostCenterId.Value;
                            cost.Date = now;
                            cost.Name = item.IdbyProject + ": " + item.Subject;
                            cost.Value = (decimal)item.Cost.Value;
                            // The cost goes to the item's cost center as an Expense, while the
                            // price above went to its income center as Income.
                            cost.Type = ASMS.Entities.CostType.Expense;
                            moduleCostCenters.AddCost(cost, now);
                        }

                    }
                }
            }
        }
        #endregion
    }
}
