/*
 * Exercises the cost-center service in four ways. It splits an item's value across centers by
 * percentage and follows later changes to the item. It checks monthly totals per year and their
 * editing, and a round trip of costs through an exported workbook. It also deletes a center
 * together with its costs. Each test makes its own centers under a fresh project id, and Year
 * anchors all dates to 2024.
 */
using System;
using System.IO;
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class CostCentersTests
    {
        private static readonly DateTime Year = new DateTime(2024, 1, 1);

        private static CostCenterInfo CostCenter(ICostCenters costCenters, int project)
        {
            // Each center gets a fresh code, which the import test later replaces with one that no
            // center has.
            var item = new CostCenterInfo { Code = "CC" + Unique.Id(), Name = "Support", Description = "", Type = CostCenterType.Cost };
            costCenters.Add(item, project);
            return item;
        }

        [Fact]
        public void AnItemSplitAcrossCostCenters_ChargesEachItsPercentage_AndFollowsTheItemsValue()
        {
            int project = Unique.Id(), contract = Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                var costCenters = container.Resolve<ICostCenters>();
                var a = CostCenter(costCenters, project);
                var b = CostCenter(costCenters, project);
                // Both links share the contract, the value 1000 and the year, and a's 60% gives
                // 600.
                costCenters.AddItem(new CostCenterItemInfo { CostCenterId = a.Id, ItemId = contract, ItemType = RenlazaType.Contract, Percentage = 60 }, 1000, Year, "Contract");
                costCenters.AddItem(new CostCenterItemInfo { CostCenterId = b.Id, ItemId = contract, ItemType = RenlazaType.Contract, Percentage = 40 }, 1000, Year, "Contract");
                Assert.Equal(600, costCenters.ListbyCostCenter(a.Id, Year, Year.AddYears(1), CostType.Income).Single().Value);

                // The new value 2000 is split again by the stored percentages. B's 40% gives 800,
                // OriginalValue keeps the full 2000, and the name and date come from this call.
                costCenters.UpdatebyItem(contract, RenlazaType.Contract, 2000, "Contract v2", Year.AddMonths(1));
                var cost = costCenters.ListbyCostCenter(b.Id, Year, Year.AddYears(1), CostType.Income).Single();
                Assert.Equal((800m, 2000m, "Contract v2", Year.AddMonths(1)), (cost.Value.Value, cost.OriginalValue.Value, cost.Name, cost.Date.Value));

                // Deleting by item removes both the links and the costs they produced.
                costCenters.DeletebyItem(contract, RenlazaType.Contract);
                Assert.Empty(costCenters.ListbyItem(contract, RenlazaType.Contract));
                Assert.Empty(costCenters.ListbyCostCenter(b.Id, Year, Year.AddYears(1), CostType.Income));
            }
        }

        [Fact]
        public void ListbyYear_TotalsTheMonths_AndUpdateAdjustsThemToTheEditedTotals()
        {
            int project = Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                var costCenters = container.Resolve<ICostCenters>();
                var center = CostCenter(costCenters, project);
                foreach (var (month, value) in new[] { (1, 100m), (1, 50m), (3, 30m) })
                {
                    // The costs fall on 5 January, 5 January and 5 March.
                    costCenters.AddCost(new CostInfo { CostCenterId = center.Id, Date = Year.AddMonths(month - 1).AddDays(4), Value = value, Type = CostType.Income });
                }

                var row = costCenters.ListbyYear(null, Year, Year.AddYears(1).AddDays(-1), project, CostType.Income).Single();
                // January sums 100 + 50 = 150, and February has no costs, so it reads null rather
                // than zero.
                Assert.Equal((150m, (decimal?)null, 30m), (row.JanuaryValue.Value, row.FebruaryValue, row.MarchValue.Value));

                row.JanuaryValue = 200;
                row.FebruaryValue = 10;
                // Update takes the edited totals: January becomes 200 and February 10, while
                // March, left at 30, keeps its value.
                costCenters.Update(new[] { row }.ToList(), Year, Year.AddYears(1).AddDays(-1), project, CostType.Income);
                // The first read passed null to cover the project's centers, and this read names
                // the center by id.
                row = costCenters.ListbyYear(center.Id, Year, Year.AddYears(1).AddDays(-1), project, CostType.Income).Single();
                Assert.Equal((200m, 10m, 30m), (row.JanuaryValue.Value, row.FebruaryValue.Value, row.MarchValue.Value));
            }
        }

        [Fact]
        public void ExportedCosts_ImportBack_AndAnUnknownCodeImportsNothing()
        {
            int project = Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                var costCenters = container.Resolve<ICostCenters>();
                var center = CostCenter(costCenters, project);
                costCenters.AddCost(new CostInfo { CostCenterId = center.Id, Date = Year.AddDays(9), Name = "Licences", Value = 12.5m, Type = CostType.Income });
                using (var xlsx = new MemoryStream())
                {
                    costCenters.ExportCosts(new[] { center.Id }, Year, Year.AddYears(1), CostType.Income, xlsx);
                    // Export leaves the stream at its end, so it is rewound before import reads
                    // it.
                    xlsx.Position = 0;
                    costCenters.ImportCosts(xlsx);
                }
                var costs = costCenters.ListbyCostCenter(center.Id, Year, Year.AddYears(1), CostType.Income);
                // Import adds the exported row as a new cost beside the one it came from, so both
                // match.
                Assert.Equal(2, costs.Count);
                Assert.All(costs, x => Assert.Equal(("Licences", 12.5m, Year.AddDays(9)), (x.Name, x.Value.Value, x.Date.Value)));

                // The new code is set only on the object here, and ExportCosts, given just ids,
                // writes the code that is still stored.
                center.Code = "CC" + Unique.Id();
                using (var xlsx = new MemoryStream())
                {
                    costCenters.ExportCosts(new[] { center.Id }, Year, Year.AddYears(1), CostType.Income, xlsx);
                    // Saving the new code after the export leaves the sheet naming a code no
                    // center has. Import then throws and adds nothing, so the count stays at 2.
                    costCenters.Update(center);
                    xlsx.Position = 0;
                    Assert.Throws<ArgumentException>(() => costCenters.ImportCosts(xlsx));
                }
                Assert.Equal(2, costCenters.ListbyCostCenter(center.Id, Year, Year.AddYears(1), CostType.Income).Count);
            }
        }

        [Fact]
        public void Delete_RemovesTheCostCenterWithItsCosts()
        {
            int project = Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                var costCenters = container.Resolve<ICostCenters>();
                var center = CostCenter(costCenters, project);
                // This cost has no date, so the check below spans MinValue to MaxValue to leave no
                // range that could miss a leftover cost.
                costCenters.AddCost(new CostInfo { CostCenterId = center.Id, Value = 1, Type = CostType.Income });

                costCenters.Delete(center.Id, project);

                Assert.Null(costCenters.GetObject(center.Id));
                Assert.Empty(costCenters.ListbyProject(project));
                Assert.Empty(costCenters.ListbyCostCenter(center.Id, DateTime.MinValue, DateTime.MaxValue, CostType.Income));
            }
        }
    }
}
