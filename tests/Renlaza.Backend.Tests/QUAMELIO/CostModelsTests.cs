/*
 * Checks CostModels.Calculate. Given an item with a cost model and a company, and an accounting
 * record with effort and a price surcharge, it sets the item's effort, cost and price from the
 * model's detail rows.
 */
using System;
using Renlaza.ASMS.Entities;
using Renlaza.QUAMELIO.Business.Rules;
using Renlaza.QUAMELIO.Data.Access;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Xunit;

namespace Renlaza.Backend.Tests.QUAMELIO
{
    public class CostModelsTests
    {
        [Fact]
        public void Calculate_AddsTheFixedFeeTheEffortFeeAndTheSurchargesOfTheModel()
        {
            int model = Unique.Id(), company = Unique.Id();
            using (var context = new QUAMELIOContext())
            {
                var details = new CostModelDetailDAO(context);
                details.Add(Detail(model, CostModelType.Cost, CostModelDetailType.Fixed, CostModelDetailUnit.BaseTikect, 100m));
                details.Add(Detail(model, CostModelType.Cost, CostModelDetailType.Variable, CostModelDetailUnit.VariableEffort, 60m));
                details.Add(Detail(model, CostModelType.Cost, CostModelDetailType.PercentageSurcharge, CostModelDetailUnit.Company, 10m, company));
                // This surcharge belongs to company + 1, not to the item's company, so it must not
                // count toward the cost.
                details.Add(Detail(model, CostModelType.Cost, CostModelDetailType.Surcharge, CostModelDetailUnit.Company, 5m, company + 1));
                details.Add(Detail(model, CostModelType.Price, CostModelDetailType.Fixed, CostModelDetailUnit.BaseTikect, 200m));
                // Both DAO dependencies are built lazily on the same context the details were
                // written to.
                var costModels = new CostModels(context, new Lazy<CostModelDAO>(() => new CostModelDAO(context)),
                    new Lazy<CostModelDetailDAO>(() => details), null);
                var item = new ItemInfo { Type = RenlazaType.Incident, CostModelId = model, CompanyId = company };

                costModels.Calculate(item, new ItemAccountingInfo { Effort = 90, PriceSurcharge = 7 });

                // The effort is taken from the accounting record.
                Assert.Equal(90, item.Effort);
                // 209 is 190 plus the company's 10% surcharge, so the fixed 100 and the effort fee
                // for 90 come to 190; the 5 of the other company is left out.
                Assert.Equal(209, item.Cost);
                // The price uses only the Price-type detail: a fixed 200 plus PriceSurcharge 7
                // gives 207.
                Assert.Equal(207, item.Price);
            }
        }

        private static CostModelDetailInfo Detail(int model, CostModelType modelType, CostModelDetailType type, CostModelDetailUnit unit, decimal value, int? surchargeId = null)
        {
            return new CostModelDetailInfo { ModelId = model, ModelType = modelType, ItemType = CostModelItemType.Item, Type = type, Unit = unit, Value = value, SurchargeId = surchargeId };
        }
    }
}
