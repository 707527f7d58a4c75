/*
 * Turns a CIInfo's price, optional residual value, useful life in years and checkin date into a
 * list of DepreciationInfo rows, either one per month or one per year boundary. ListMonthly and
 * ListAnnual first pass the item through IsDepreciable, then choose straight-line or
 * sum-of-the-years'-digits by DepreciationMethod; an item that fails the check, or any other
 * method, gives an empty list. Each private builder steps through UsefulLife × 12 months, starting
 * one month after checkin, and keeps a running total. From that total every row gets its period
 * amount, the amount accumulated so far and a book value of Price minus the accumulated amount.
 */
using Renlaza.CMDB.Entities;
using Renlaza.CMDB.Interfaces;
using System;
using System.Collections.Generic;

namespace Renlaza.CMDB.Business.Rules
{
    /// <summary>
    /// Defines the <see cref="Depreciation" />
    /// </summary>
    public class Depreciation : IDepreciation
    {

        /// <summary>
        /// The IsDepreciable
        /// </summary>
        /// <param name="item">The item<see cref="CIInfo"/></param>
        /// <returns>The <see cref="bool"/></returns>
        private bool IsDepreciable(CIInfo item)
        {
            bool result = false;

            // All four checks must pass, because the builders read CheckinDate.Value, Price.Value
            // and UsefulLife.Value without further null checks; ResidualValue is not checked and
            // counts as 0 when null.
            if (item.CheckinDate != null)
            {
                if (item.Price != null)
                {
                    if (item.Price > (decimal)0)
                    {
                        if (item.UsefulLife != null)
                        {
                            if (item.UsefulLife > 0)
                            {
                                result = true;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Depreciation"/> class
        /// </summary>
        public Depreciation()
        {

        }

        #region Straight-Line

        /// <summary>
        /// The ListStraightLineMonthly
        /// </summary>
        /// <param name="item">The item<see cref="CIInfo"/></param>
        /// <returns>The <see cref="List{DepreciationInfo}"/></returns>
        private List<DepreciationInfo> ListStraightLineMonthly(CIInfo item)
        {
            var list = new List<DepreciationInfo>();

            // One row per month of useful life, for example UsefulLife 3 gives 36 rows. Every
            // month gets the same share of Price minus ResidualValue: with Price 1200, residual 0
            // and UsefulLife 1, that is 1200 / 12 = 100 per row.
            var qntActions = item.UsefulLife.Value * 12;
            var deprYear = (item.Price.Value - item.ResidualValue.GetValueOrDefault()) / (decimal)qntActions;

            decimal TotalDepr = 0;
            decimal Depr = 0;
            DateTime DateInit = item.CheckinDate.Value;

            // The first period ends the day before the same day of the following month, so a
            // checkin on the 15th gives a first FinalDate on the 14th of the next month. Only this
            // builder strips the time of day with .Date.
            DateInit = DateInit.AddMonths(1);

            for (int _cont = 1; _cont <= qntActions; _cont++)
            {
                var newItem = new DepreciationInfo();
                Depr = TotalDepr + deprYear;

                newItem.FinalDate = DateInit.AddDays(-1).Date;
                newItem.Value = deprYear;
                newItem.ValueTotal = TotalDepr + deprYear;
                // The book value is taken from Price, not from Price minus residual. With Price
                // 1200, residual 200 and UsefulLife 1, each row takes 1000 / 12 and the last row's
                // ValueBook is 1200 − 1000 = 200.
                newItem.ValueBook = item.Price.Value - Depr;

                TotalDepr = Depr;
                DateInit = DateInit.AddMonths(1);

                list.Add(newItem);
            }

            return list;
        }

        /// <summary>
        /// The ListStraightLineAnnual
        /// </summary>
        /// <param name="item">The item<see cref="CIInfo"/></param>
        /// <returns>The <see cref="List{DepreciationInfo}"/></returns>
        private List<DepreciationInfo> ListStraightLineAnnual(CIInfo item)
        {
            var list = new List<DepreciationInfo>();

            // Uses the same monthly amount as the monthly builder, but partialValue collects the
            // months and a row is written only when a year boundary is crossed or the last month
            // is reached.
            var qntActions = item.UsefulLife.Value * 12;
            var deprYear = (item.Price.Value - item.ResidualValue.GetValueOrDefault()) / (decimal)qntActions;

            decimal totalDepr = 0;
            decimal total = 0;
            decimal partialValue = 0;
            DateTime dateInit = item.CheckinDate.Value;
            int yearInit = dateInit.Year;

            for (int _cont = 1; _cont <= qntActions; _cont++)
            {
                var newItem = new DepreciationInfo();
                partialValue += deprYear;
                total = totalDepr + deprYear;

                dateInit = dateInit.AddMonths(1);
                int yearFinish = dateInit.Year;                               

                // dateInit has already been moved forward one month here, so a change of year
                // closes the year. For example, a checkin on the 15th of November with UsefulLife
                // 1 and 100 per month: the first month lands in December with no row; the second
                // lands on the 15th of January and writes a row with Value 200 and FinalDate the
                // 14th of January. The twelfth month is the last and writes Value 1000, ValueTotal
                // 1200 and ValueBook 0.
                if (yearInit != yearFinish || _cont == qntActions)
                {
                    yearInit = yearFinish;
                    newItem.FinalDate = dateInit.AddDays(-1);
                    newItem.Value = partialValue;
                    newItem.ValueTotal = total;
                    newItem.ValueBook = item.Price.Value - total;
                    list.Add(newItem);
                    // After a row is written the period sum starts again, while totalDepr keeps
                    // growing across rows.
                    partialValue = 0;
                }
                totalDepr = total;
            }

            return list;
        }
        #endregion


        #region Sum-of-the-years'-digits

        /// <summary>
        /// The ListSumyearsdigitsMonthly
        /// </summary>
        /// <param name="item">The item<see cref="CIInfo"/></param>
        /// <returns>The <see cref="List{DepreciationInfo}"/></returns>
        private List<DepreciationInfo> ListSumyearsdigitsMonthly(CIInfo item)
        {
            var list = new List<DepreciationInfo>();
            
            // sumYears is 1 + 2 + … + UsefulLife, so UsefulLife 3 gives 6.
            int sumYears = 0;
            for (int i = 1; i <= item.UsefulLife; i++)
            {
                sumYears = sumYears + i;
            }

            DateTime DateInit = item.CheckinDate.Value;
            decimal TotalDepr = 0;
            decimal Depr = 0;

            DateInit = DateInit.AddMonths(1);
            // Years are walked from UsefulLife down to 1, and the first year gets the largest
            // weight. With a depreciable amount of 1200 and UsefulLife 3, the monthly amounts are
            // 1200/6×3/12 = 50, then 1200/6×2/12 ≈ 33.33, then 1200/6×1/12 ≈ 16.67. Twelve rows of
            // each give 600 + 400 + 200 = 1200.
            for (int i = item.UsefulLife.Value; i >= 1; i--)
            {
                decimal deprMonthly = ((item.Price.Value - item.ResidualValue.GetValueOrDefault()) / (decimal)sumYears) * i / 12;
                decimal deprMonthlyAux = 0;
                for (int j = 1; j <= 12; j++)
                {
                    var newItem = new DepreciationInfo();
                   
                    deprMonthlyAux = deprMonthlyAux + deprMonthly;
                    Depr = TotalDepr + deprMonthly;

                    // Each of the 12 inner steps writes one row and moves DateInit forward a
                    // month, so the output holds UsefulLife × 12 rows in date order.
                    newItem.FinalDate = DateInit.AddDays(-1);
                    newItem.Value = deprMonthly;
                    newItem.ValueTotal= TotalDepr + deprMonthly;
                    newItem.ValueBook = item.Price.Value - Depr;

                    TotalDepr = Depr;
                    DateInit = DateInit.AddMonths(1);

                    list.Add(newItem);

                }

            }
            return list;
        }

        /// <summary>
        /// The ListSumyearsdigitsAnnual
        /// </summary>
        /// <param name="item">The item<see cref="CIInfo"/></param>
        /// <returns>The <see cref="List{DepreciationInfo}"/></returns>
        private List<DepreciationInfo> ListSumyearsdigitsAnnual(CIInfo item)
        {
            var list = new List<DepreciationInfo>();
            
            int sumYears = 0;
            for (int i = 1; i <= item.UsefulLife; i++)
            {
                sumYears = sumYears + i;
            }

            // qntActions is used only to find the last month, so the final partial year is still
            // written.
            int qntActions = item.UsefulLife.Value * 12;

            DateTime dateInit = item.CheckinDate.Value;
            decimal totalDepr = 0;
            decimal total = 0;

            // yearInit is read before DateInit is moved forward, and the year test runs before
            // each step's own advance. This gives the same boundaries as the straight-line annual
            // builder: a checkin on the 15th of November closes its first row after two months,
            // with FinalDate the 14th of January.
            int yearInit = dateInit.Year;
            dateInit = dateInit.AddMonths(1);
            var contMonth = 0;

            for (int i = item.UsefulLife.Value; i >= 1; i--)
            {
                // The monthly amount changes with the weight year i, but rows follow calendar year
                // boundaries, so one row can mix months from two weight years.
                decimal deprMonthly = ((item.Price.Value - item.ResidualValue.GetValueOrDefault()) / (decimal)sumYears) * i / 12;

                for (int j = 1; j <= 12; j++)
                {
                    contMonth++;
                    total = total + deprMonthly;
                    totalDepr = totalDepr + deprMonthly;
                    int yearFinish = dateInit.Year;
                    if (yearInit != yearFinish || contMonth == qntActions)
                    {
                        var newItem = new DepreciationInfo();
                        newItem.FinalDate = dateInit.AddDays(-1);
                        newItem.Value = total;
                        newItem.ValueTotal = totalDepr;
                        newItem.ValueBook = item.Price.Value - totalDepr;
                        list.Add(newItem);
                        // total is the sum for the period and is reset after each row; totalDepr
                        // is the running accumulated amount that ValueBook is based on.
                        total = 0;                       
                        yearInit = yearFinish;
                    }

                    dateInit = dateInit.AddMonths(1);
                }              
            }
            return list;
        }
        #endregion

        /// <summary>
        /// The ListMonthly
        /// </summary>
        /// <param name="item">The item<see cref="CIInfo"/></param>
        /// <returns>The <see cref="List{DepreciationInfo}"/></returns>
        public List<DepreciationInfo> ListMonthly(CIInfo item)
        {
            var list = new List<DepreciationInfo>();

            // A non-depreciable item, or a DepreciationMethod matching neither case, returns the
            // empty list created above and never null.
            if (IsDepreciable(item))
            {
                switch (item.DepreciationMethod)
                {
                    case DepreciationType.StraightLine:
                        list = ListStraightLineMonthly(item);
                        break;
                    case DepreciationType.AmountDigits:
                        list = ListSumyearsdigitsMonthly(item);
                        break;
                }
            }

            return list;
        }

        /// <summary>
        /// The ListAnnual
        /// </summary>
        /// <param name="item">The item<see cref="CIInfo"/></param>
        /// <returns>The <see cref="List{DepreciationInfo}"/></returns>
        public List<DepreciationInfo> ListAnnual(CIInfo item)
        {
            var list = new List<DepreciationInfo>();

            // Same check and dispatch as ListMonthly, but sent to the annual builders, which group
            // months into rows at year boundaries.
            if (IsDepreciable(item))
            {
                switch (item.DepreciationMethod)
                {
                    case DepreciationType.StraightLine:
                        list = ListStraightLineAnnual(item);
                        break;
                    case DepreciationType.AmountDigits:
                        list = ListSumyearsdigitsAnnual(item);
                        break;
                }
            }

            return list;
        }
    }
}
