/*
 * Manages cost centers, their links to projects, the percentage shares of items assigned to them,
 * and the costs those shares and manual entries produce. Storage goes through four DAOs, each
 * built lazily on first use, while the shared context opens the transactions that group several
 * DAO calls. Add, Delete, AddItem, UpdateItem, DeleteItem, Update and ImportCosts each run in one
 * transaction that is rolled back and rethrown on any exception. Share costs are tied to their
 * share through ParentId: SetItemCost computes them, and the update and delete helpers find them
 * again by that id. ListbyYear folds costs into month columns, and Update turns edits of those
 * columns into adjustment costs.
 */
namespace Renlaza.ASMS.Business.Rules
{
    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Data.Context;
    using Renlaza.ASMS.Entities;
    using Renlaza.ASMS.Exceptions;
    using Renlaza.ASMS.Interfaces;
    using Renlaza.Common.Exceptions;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Telerik.Windows.Documents.Spreadsheet.FormatProviders;
    using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
    using Telerik.Windows.Documents.Spreadsheet.Model;

    /// <summary>
    /// Centros de costo de los proyectos y sus costos. Un item (por ejemplo un contrato) se reparte entre centros
    /// de costo por porcentajes; cada parte genera un costo en su centro con el porcentaje del valor del item.
    /// </summary>
    /// <seealso cref="Renlaza.ASMS.Interfaces.ICostCenters" />
    public class CostCenters : ICostCenters
    {
        /// <summary>
        /// Columnas de la hoja de costos que se importa y exporta.
        /// </summary>
        private static readonly List<string> CostColumns = new List<string> { "CostCenterCode", "Date", "Name", "Description", "Value" };

        #region Attributes

        /// <summary>
        /// Context whose Database opens the transactions wrapped around the multi-step writes
        /// below.
        /// </summary>
        private readonly BaseContext context;
        /// <summary>
        /// Each DAO sits behind a Lazy, so it is only created when its property is first read; a
        /// call that only touches cost centers never builds the item or cost DAOs.
        /// </summary>
        private readonly Lazy<CostCenterDAO> lazyModuleCostCenter;
        private readonly Lazy<CostCenterProjectDAO> lazyModuleProject;
        private readonly Lazy<CostCenterItemDAO> lazyModuleItem;
        private readonly Lazy<CostDAO> lazyModuleCost;

        /// <summary>
        /// Unwraps the lazy DAO; the first read creates it and later reads return the same
        /// instance.
        /// </summary>
        private CostCenterDAO moduleCostCenter
        {
            get { return lazyModuleCostCenter.Value; }
        }

        private CostCenterProjectDAO moduleProject
        {
            get { return lazyModuleProject.Value; }
        }

        private CostCenterItemDAO moduleItem
        {
            get { return lazyModuleItem.Value; }
        }

        private CostDAO moduleCost
        {
            get { return lazyModuleCost.Value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CostCenters"/> class.
        /// </summary>
        public CostCenters(
            BaseContext _context,
            Lazy<CostCenterDAO> _lazyModuleCostCenter,
            Lazy<CostCenterProjectDAO> _lazyModuleProject,
            Lazy<CostCenterItemDAO> _lazyModuleItem,
            Lazy<CostDAO> _lazyModuleCost)
        {
            // Only stores the lazy wrappers; no DAO is created during construction.
            context = _context;
            lazyModuleCostCenter = _lazyModuleCostCenter;
            lazyModuleProject = _lazyModuleProject;
            lazyModuleItem = _lazyModuleItem;
            lazyModuleCost = _lazyModuleCost;
        }

        #endregion

        #region Cost centers

        /// <summary>
        /// Agrega un centro de costo, asociado al proyecto si se indica.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Add(CostCenterInfo item, int? projectId = null)
        {
            // The center is added before the project link because the link is built from item.Id
            // as it stands after moduleCostCenter.Add; if linking fails, the rollback also undoes
            // the new center.
            using (var tran = context.Database.BeginTransaction())
            {
                try
                {
                    moduleCostCenter.Add(item);
                    if (projectId.HasValue)
                    {
                        moduleProject.Add(item.Id, projectId.Value);
                    }
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    // A bare throw keeps the original exception and stack, so the DataAccessPolicy
                    // handler sees the real failure after the rollback.
                    throw;
                }
            }
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public CostCenterInfo GetObject(int id)
        {
            return moduleCostCenter.GetObject(id);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public CostCenterInfo GetbyCode(string code, int projectId)
        {
            return moduleCostCenter.GetbyCode(code, projectId);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Update(CostCenterInfo item)
        {
            moduleCostCenter.Update(item);
        }

        /// <summary>
        /// Elimina un centro de costo con sus costos, sus repartos de items y sus proyectos.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Delete(int costcenterId, int? projectId = null)
        {
            using (var tran = context.Database.BeginTransaction())
            {
                try
                {
                    // Dependents are removed in order (costs, item shares, project links) before
                    // the center row itself is deleted.
                    foreach (var cost in moduleCost.List(x => x.CostCenterId == costcenterId))
                    {
                        moduleCost.Delete(cost);
                    }
                    foreach (var item in moduleItem.List(x => x.CostCenterId == costcenterId))
                    {
                        moduleItem.Delete(item);
                    }
                    foreach (var project in moduleProject.List(x => x.CostcenterId == costcenterId))
                    {
                        moduleProject.Delete(project);
                    }
                    moduleCostCenter.Delete(costcenterId);
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Without an argument only centers of type Cost are listed.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<CostCenterInfo> List(CostCenterType type = CostCenterType.Cost)
        {
            return moduleCostCenter.List(type);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<CostCenterInfo> ListbyProject(int projectId, CostCenterType type = CostCenterType.Cost)
        {
            return moduleCostCenter.ListbyProject(projectId, type);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<CostCenterInfo> ListSearch(string filter)
        {
            return moduleCostCenter.Search(filter);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<CostCenterInfo> Search(string filter)
        {
            return moduleCostCenter.Search(filter);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<CostCenterInfo> Search(string filter, int projectId, CostCenterType type = CostCenterType.Cost)
        {
            return moduleCostCenter.Search(filter, projectId, type);
        }

        /// <summary>
        /// Busca los centros de costo que no están en el proyecto.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<CostCenterInfo> SearchnoProject(string filter, int projectId)
        {
            return moduleCostCenter.SearchnoProject(filter, projectId);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<CostCenterInfo> SearchbyProject(string filter, int projectId)
        {
            return moduleCostCenter.SearchbyProject(filter, projectId);
        }

        /// <summary>
        /// A single DAO call, so no transaction is opened here.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void AddProject(int costcenterId, int projectId)
        {
            moduleProject.Add(costcenterId, projectId);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void DeleteProject(int costcenterId, int projectId)
        {
            moduleProject.Delete(costcenterId, projectId);
        }

        #endregion

        #region Items

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<CostCenterItemInfo> ListbyItem(int itemId, RenlazaType itemType)
        {
            return moduleItem.ListbyItem(itemId, itemType);
        }

        /// <summary>
        /// Asigna una parte de un item a un centro de costo y le carga su costo.
        /// </summary>
        /// <param name="item">Parte del item (centro de costo y porcentaje)</param>
        /// <param name="itemValue">Valor total del item</param>
        /// <param name="startDate">Fecha del costo</param>
        /// <param name="itemName">Nombre del costo</param>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void AddItem(CostCenterItemInfo item, decimal? itemValue, DateTime? startDate, string itemName)
        {
            using (var tran = context.Database.BeginTransaction())
            {
                try
                {
                    // The share is saved first because the cost built below takes item.Id as its
                    // ParentId.
                    moduleItem.Add(item);
                    // With no item value the share is still saved but no cost is created for it.
                    if (itemValue.HasValue)
                    {
                        // Share costs are always Income. ParentId links the cost to its share,
                        // which is how UpdateItemCosts and DeleteItemInternal find it again.
                        var cost = new CostInfo { CostCenterId = item.CostCenterId, ParentId = item.Id, ItemId = item.ItemId, Type = CostType.Income };
                        SetItemCost(cost, item, itemValue, startDate, itemName);
                        moduleCost.Add(cost);
                    }
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Cambia el porcentaje de una parte de un item y vuelve a calcular su costo.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void UpdateItem(CostCenterItemInfo item, decimal? itemValue, DateTime? startDate, string itemName)
        {
            using (var tran = context.Database.BeginTransaction())
            {
                try
                {
                    moduleItem.Update(item);
                    // Only costs already linked to the share are recalculated; a share added
                    // without a value has no cost, so none is created here.
                    UpdateItemCosts(item, itemValue, startDate, itemName);
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Quita una parte de un item con su costo.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void DeleteItem(CostCenterItemInfo item)
        {
            using (var tran = context.Database.BeginTransaction())
            {
                try
                {
                    DeleteItemInternal(item);
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Vuelve a calcular los costos de todas las partes de un item con su nuevo valor, nombre y fecha.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void UpdatebyItem(int itemId, RenlazaType ItemType, decimal? itemValue, string itemName, DateTime? startDate)
        {
            // Recalculates every share of the item with the new value, name and date; unlike
            // UpdateItem, this method opens no transaction of its own.
            foreach (var item in moduleItem.ListbyItem(itemId, ItemType))
            {
                UpdateItemCosts(item, itemValue, startDate, itemName);
            }
        }

        /// <summary>
        /// Quita todas las partes de un item con sus costos.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void DeletebyItem(int itemId, RenlazaType ItemType)
        {
            // Each share is removed together with its costs through the same helper DeleteItem
            // uses, and this loop runs without a transaction of its own.
            foreach (var item in moduleItem.ListbyItem(itemId, ItemType))
            {
                DeleteItemInternal(item);
            }
        }

        private void UpdateItemCosts(CostCenterItemInfo item, decimal? itemValue, DateTime? startDate, string itemName)
        {
            // item.Id must be set; Id.Value throws InvalidOperationException on a share that was
            // never saved.
            foreach (var cost in moduleCost.ListbyParent(item.Id.Value))
            {
                SetItemCost(cost, item, itemValue, startDate, itemName);
                moduleCost.Update(cost);
            }
        }

        private void DeleteItemInternal(CostCenterItemInfo item)
        {
            // The share's costs go first, then the share itself by id.
            foreach (var cost in moduleCost.ListbyParent(item.Id.Value))
            {
                moduleCost.Delete(cost);
            }
            moduleItem.Delete(item.Id.Value);
        }

        /// <summary>
        /// El costo de una parte: el porcentaje de la parte sobre el valor del item.
        /// </summary>
        private static void SetItemCost(CostInfo cost, CostCenterItemInfo item, decimal? itemValue, DateTime? startDate, string itemName)
        {
            cost.Name = itemName;
            cost.Date = startDate;
            cost.OriginalValue = itemValue;
            // Value is the share's percentage of the item value; for example, an item of 2000 with
            // a 25 percent share gives 2000 * 25 / 100 = 500. A null percentage counts as 0, and a
            // null item value yields a null Value. OriginalValue keeps the full item value.
            cost.Value = itemValue * item.Percentage.GetValueOrDefault() / 100;
        }

        #endregion

        #region Costs

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void AddCost(CostInfo cost)
        {
            // Uses local DateTime.Now as the date for a cost that has none.
            AddCost(cost, DateTime.Now);
        }

        /// <summary>
        /// Carga un costo; sin fecha se carga en la fecha dada.
        /// </summary>
        /// <param name="cost">Costo</param>
        /// <param name="now">Fecha de la operación</param>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void AddCost(CostInfo cost, DateTime now)
        {
            // An existing date is kept; only a missing one is filled with the given time.
            if (!cost.Date.HasValue)
            {
                cost.Date = now;
            }
            // When no original value is given, the cost's own value is recorded as its original.
            if (!cost.OriginalValue.HasValue)
            {
                cost.OriginalValue = cost.Value;
            }
            moduleCost.Add(cost);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void UpdateCost(CostInfo cost)
        {
            moduleCost.Update(cost);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void DeleteCost(int costId)
        {
            moduleCost.Delete(costId);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public CostInfo GetCost(int costId)
        {
            return moduleCost.GetObject(costId);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<CostInfo> ListbyCostCenter(int costCenterId, DateTime stardate, DateTime enddate, CostType type)
        {
            return moduleCost.ListbyCostCenter(costCenterId, stardate, enddate, type);
        }

        /// <summary>
        /// Totales por mes de los costos de los centros de costo del proyecto (o de uno de ellos) entre dos fechas.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<CostYearInfo> ListbyYear(int? costCenterId, DateTime stardate, DateTime enddate, int projectId, CostType type)
        {
            // All costs of the project in the range are fetched once, then filtered in memory per
            // center and month.
            var costs = moduleCost.ListDates(projectId, stardate, enddate, type);
            return moduleCostCenter.ListbyProject(projectId)
                .Where(x => !costCenterId.HasValue || x.Id == costCenterId.Value)
                .Select(x =>
                {
                    var row = new CostYearInfo { CostCenterId = x.Id, CostCenterName = x.Name, CostCenterCode = x.Code, ParentId = x.ParentId };
                    for (int month = 1; month <= 12; month++)
                    {
                        // Costs are grouped by month number only, so costs from the same month of
                        // different years fall into the same column. Date.Value throws if a listed
                        // cost has no date.
                        var inMonth = costs.Where(y => y.CostCenterId == x.Id && y.Date.Value.Month == month).ToList();
                        // A month with no costs stays null rather than 0, so it can be told apart
                        // from a month whose costs add up to zero.
                        SetMonth(row, month, inMonth.Count > 0 ? inMonth.Sum(y => y.Value) : null);
                    }
                    return row;
                })
                .ToList();
        }

        /// <summary>
        /// Guarda los totales por mes editados de los centros de costo del proyecto: cada diferencia con el total
        /// del mes se carga como un costo de ajuste el primer día del mes.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Update(List<CostYearInfo> list, DateTime stardate, DateTime enddate, int projectId, CostType type)
        {
            // Current totals are read before the transaction and keyed by center id; rows for
            // centers outside the project are skipped below. ToDictionary throws if the same
            // center id appears twice.
            var current = ListbyYear(null, stardate, enddate, projectId, type).ToDictionary(x => x.CostCenterId.Value);
            // All adjustments from one save share the same timestamp.
            var now = DateTime.Now;
            using (var tran = context.Database.BeginTransaction())
            {
                try
                {
                    foreach (var row in list.Where(x => x.CostCenterId.HasValue && current.ContainsKey(x.CostCenterId.Value)))
                    {
                        // Steps from the first day of the start month up to enddate. For example,
                        // a range from the 15th of March to the 10th of May visits March 1, April
                        // 1 and May 1.
                        for (var month = new DateTime(stardate.Year, stardate.Month, 1); month <= enddate; month = month.AddMonths(1))
                        {
                            var value = GetMonth(row, month.Month);
                            // The adjustment is the edited total minus the current one: an edited
                            // 1200 against a current 1000 adds 200, and 800 adds -200. A current
                            // null counts as 0, so 300 typed into an empty month adds 300.
                            var difference = value.GetValueOrDefault() - GetMonth(current[row.CostCenterId.Value], month.Month).GetValueOrDefault();
                            // A null edited value means the month was left alone, and a zero
                            // difference needs no cost.
                            if (value.HasValue && difference != 0)
                            {
                                // The first month's adjustment is dated at stardate instead of the
                                // first of the month, so its date does not fall before the
                                // requested range.
                                AddCost(new CostInfo { CostCenterId = row.CostCenterId, Date = month < stardate ? stardate : month, Value = difference, Type = type }, now);
                            }
                        }
                    }
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Maps 1 to 12 onto the month fields; any other number falls through to December.
        /// </summary>
        private static decimal? GetMonth(CostYearInfo row, int month)
        {
            switch (month)
            {
                case 1: return row.JanuaryValue;
                case 2: return row.FebruaryValue;
                case 3: return row.MarchValue;
                case 4: return row.AprilValue;
                case 5: return row.MayValue;
                case 6: return row.JuneValue;
                case 7: return row.JulyValue;
                case 8: return row.AugustValue;
                case 9: return row.SeptemberValue;
                case 10: return row.OctoberValue;
                case 11: return row.NovemberValue;
                default: return row.DecemberValue;
            }
        }

        /// <summary>
        /// Uses the same mapping as GetMonth; the two switches must stay in step or Update would
        /// compare the wrong months.
        /// </summary>
        private static void SetMonth(CostYearInfo row, int month, decimal? value)
        {
            switch (month)
            {
                case 1: row.JanuaryValue = value; break;
                case 2: row.FebruaryValue = value; break;
                case 3: row.MarchValue = value; break;
                case 4: row.AprilValue = value; break;
                case 5: row.MayValue = value; break;
                case 6: row.JuneValue = value; break;
                case 7: row.JulyValue = value; break;
                case 8: row.AugustValue = value; break;
                case 9: row.SeptemberValue = value; break;
                case 10: row.OctoberValue = value; break;
                case 11: row.NovemberValue = value; break;
                default: row.DecemberValue = value; break;
            }
        }

        /// <summary>
        /// Carga los costos de una hoja xlsx (código del centro de costo, fecha, nombre, descripción y valor).
        /// </summary>
        /// <param name="input">Archivo xlsx</param>
        /// <exception cref="ArgumentException">Si un código no corresponde a ningún centro de costo</exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void ImportCosts(Stream input)
        {
            // Only the first worksheet is read, and its columns are matched against CostColumns.
            IWorkbookFormatProvider formatProvider = new XlsxFormatProvider();
            var costs = Generic.WorkSheettoList<CostInfo>(formatProvider.Import(input).Worksheets[0], CostColumns);
            var now = DateTime.Now;
            using (var tran = context.Database.BeginTransaction())
            {
                try
                {
                    foreach (var cost in costs)
                    {
                        // The code is looked up among all cost centers, not only those of one
                        // project, and the first match is used.
                        var costCenter = moduleCostCenter.List(x => x.Code == cost.CostCenterCode).FirstOrDefault();
                        if (costCenter == null)
                        {
                            // An unknown code aborts the whole import, since the exception reaches
                            // the catch and rolls back every cost added so far.
                            throw new ArgumentException("CostCenterNotFound: " + cost.CostCenterCode);
                        }
                        cost.CostCenterId = costCenter.Id;
                        // Imported costs are always Income, whatever the sheet holds.
                        cost.Type = CostType.Income;
                        // AddCost fills in a missing date with the import time and a missing
                        // original value with the value.
                        AddCost(cost, now);
                    }
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Escribe en una hoja xlsx los costos de los centros de costo entre dos fechas.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void ExportCosts(int[] costCenterIds, DateTime stardate, DateTime enddate, CostType type, Stream output)
        {
            var workbook = new Workbook();
            // Costs are written in date order using the same CostColumns as the import, so an
            // exported sheet has the layout ImportCosts reads.
            Generic.FillWorksheet(workbook.Worksheets.Add(), moduleCost.ListbyCostCenters(costCenterIds, stardate, enddate, type).OrderBy(x => x.Date).ToList(), CostColumns);

            IWorkbookFormatProvider formatProvider = new XlsxFormatProvider();
            // The xlsx is written to the caller's stream, which is not closed here.
            formatProvider.Export(workbook, output);
        }

        #endregion
    }
}
