/*
 * Builds chart-ready JSON for a customer's dashboard. Each method returns a JObject with a
 * "labels" array of twelve month names and a "series" of named data arrays with one value per
 * month. Consignment quantities come from the dashboard repository, revenue comes from rows the
 * caller passes in, and budget versus actual figures come from the customer repository plus the
 * MonthlySalesHistories set on _ctx. The methods share no state, so they can be called in any
 * order. Months with no matching rows come out as zero, so every series stays aligned with the
 * month labels.
 */
using DAOTier;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EntityModel.Models;
using Newtonsoft.Json.Linq;
using EntityModel.UiModels;
using Newtonsoft.Json;
using System.Reflection.Metadata.Ecma335;
using NodaTime;
using StringBuilder = System.Text.StringBuilder;
using System.Net.Mime;
using BusinessTeir.BusinessObjects;

namespace BusinessTeir.BusinessObjects
{
    public partial class DashboardManager : RootManager
    {
        /// <summary>
        /// Produces a single column series of twelve quantities for custCode. The series array is
        /// nested under a "this-week" key instead of being placed directly under "series", so its
        /// JSON shape differs from the other two charts.
        /// </summary>
        public JObject GetCustomerConsignment(string custCode)
        {
            JArray series = new JArray();

            List<string> labels = new List<string>() {
                "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December"
            };

            List<double> incomeData  = new List<double>();
            List<CustomerMonthlyConsignment> customerMonthlyConsignments = GetDashboardRepository().GetCustomerConsignment(custCode);
            for (int month = 1; month <= 12; month++ ){
                // For each month 1 to 12, this takes the Qty of the first record whose Month
                // matches, or 0 when there is none. Extra records for the same month are ignored
                // rather than summed: records (Month 3, Qty 5) and (Month 3, Qty 7) put 5 at index
                // 2.
                incomeData.Add(customerMonthlyConsignments.Where(x => x.Month == month).FirstOrDefault() == null ? 0 : customerMonthlyConsignments.Where(x => x.Month == month).FirstOrDefault().Qty);
            }

            JObject seriesObjIncome = new JObject(
                new JProperty("name", "Consignment"),
                new JProperty("type", "column"),
                new JProperty("data", incomeData)
            );

            series.Add(seriesObjIncome);

            // Consumers of this chart read the series array at series["this-week"].
            JObject jseries = new JObject() { new JProperty("this-week", series) };

            JObject jobj = new JObject(new JProperty("labels", labels),new JProperty("series", jseries));

            return jobj;
        }

        /// <summary>
        /// Turns already-loaded monthly sales rows into one column series per year. It covers the
        /// current year and the four years before it, and each month's value is the sum of
        /// SalesAmount for that year and month.
        /// </summary>
        public JObject GetCustomerRevenue(List<MonthlySalesHistoryDBData> dbDataList)
        {
            JArray series = new JArray();
            List<int> years = new List<int>();

            // The year window is taken from the local clock at call time. Run in 2024, it covers
            // 2024 back through 2020.
            DateTime now = DateTime.Now;
            int thisYear = now.Year;

            List<string> labels = new List<string>() {
                "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December"
            };

            List<double> incomeData = new List<double>();

            // The years are listed newest first, and the series come out in this same order.
            years.Add(thisYear);
            years.Add(thisYear - 1);
            years.Add(thisYear - 2);
            years.Add(thisYear - 3);
            years.Add(thisYear - 4);

            foreach (var year in years)
            {
                // Each year starts with its own list, so every series carries only that year's
                // twelve sums.
                incomeData = new List<double>();

                // Year and month are matched as strings, so a row with PeriodMonth "1" instead of
                // "01" matches nothing. Sum over no rows yields 0, so a year with no rows still
                // gets twelve zero values.
                incomeData.Add(dbDataList.Where(x => x.PeriodYear == year.ToString() && x.PeriodMonth == "01").Sum(x => x.SalesAmount));
                incomeData.Add(dbDataList.Where(x => x.PeriodYear == year.ToString() && x.PeriodMonth == "02").Sum(x => x.SalesAmount));
                incomeData.Add(dbDataList.Where(x => x.PeriodYear == year.ToString() && x.PeriodMonth == "03").Sum(x => x.SalesAmount));
                incomeData.Add(dbDataList.Where(x => x.PeriodYear == year.ToString() && x.PeriodMonth == "04").Sum(x => x.SalesAmount));
                incomeData.Add(dbDataList.Where(x => x.PeriodYear == year.ToString() && x.PeriodMonth == "05").Sum(x => x.SalesAmount));
                incomeData.Add(dbDataList.Where(x => x.PeriodYear == year.ToString() && x.PeriodMonth == "06").Sum(x => x.SalesAmount));
                incomeData.Add(dbDataList.Where(x => x.PeriodYear == year.ToString() && x.PeriodMonth == "07").Sum(x => x.SalesAmount));
                incomeData.Add(dbDataList.Where(x => x.PeriodYear == year.ToString() && x.PeriodMonth == "08").Sum(x => x.SalesAmount));
                incomeData.Add(dbDataList.Where(x => x.PeriodYear == year.ToString() && x.PeriodMonth == "09").Sum(x => x.SalesAmount));
                incomeData.Add(dbDataList.Where(x => x.PeriodYear == year.ToString() && x.PeriodMonth == "10").Sum(x => x.SalesAmount));
                incomeData.Add(dbDataList.Where(x => x.PeriodYear == year.ToString() && x.PeriodMonth == "11").Sum(x => x.SalesAmount));
                incomeData.Add(dbDataList.Where(x => x.PeriodYear == year.ToString() && x.PeriodMonth == "12").Sum(x => x.SalesAmount));

                JObject seriesObjIncome = new JObject(
                    new JProperty("name", year.ToString()),
                    new JProperty("type", "column"),
                    new JProperty("data", incomeData)
                );

            // This runs once per year inside the loop, so the result always holds exactly five
            // series.
            series.Add(seriesObjIncome);
            }

            JObject jobj = new JObject(new JProperty("labels", labels), new JProperty("series", series));

            return jobj;
        }

        /// <summary>
        /// Builds up to three series. The first is an optional current-year budget column. Then
        /// come line series of actual gross amounts for the previous year and the current year. All
        /// data values are strings rather than numbers.
        /// </summary>
        public JObject GetCustomerBudgetJson(string customerCode)
        {
            DateTime dtNow = DateTime.Now;
            int currentYear = dtNow.Year;
            List<int> years = new List<int>();
            years.Add(currentYear - 1);
            years.Add(currentYear);

            List<CustomerBudget> customerBudgets = GetStrCustrRepository().GetCustomerBudget(customerCode);
            // Loads every history row for the customer into memory. Splitting by year and month
            // happens in code below, not in the query.
            List<MonthlySalesHistory> monthlySalesHistories = _ctx.MonthlySalesHistories.Where(x => x.CustCode == customerCode).ToList();

            List<string> labels = new List<string>() {
                "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December"
            };

            // These names are picked by the counter j, in the same order as years: index 0 is the
            // previous year and index 1 is the current year.
            List<string> seriesName = new List<string>() { "Actual Previous Year", "Actual Current Year" };

            List<string> budgetsData = new List<string>();
            JArray series = new JArray();

            // Budget Current Year
            CustomerBudget customerBudget = customerBudgets.Where(x => x.Year == currentYear.ToString()).FirstOrDefault();

            // Add Budget Data to Graph Current Year
            if (customerBudget != null ) 
            {
                // Budget values are added as the stored strings, unchanged. If several budget rows
                // share the current year, only the first one found is used.
                budgetsData = new List<string>();

                budgetsData.Add(customerBudget.Jan);
                budgetsData.Add(customerBudget.Feb);
                budgetsData.Add(customerBudget.Mar);
                budgetsData.Add(customerBudget.Apr);
                budgetsData.Add(customerBudget.May);
                budgetsData.Add(customerBudget.Jun);
                budgetsData.Add(customerBudget.Jul);
                budgetsData.Add(customerBudget.Aug);
                budgetsData.Add(customerBudget.Sep);
                budgetsData.Add(customerBudget.Oct);
                budgetsData.Add(customerBudget.Nov);
                budgetsData.Add(customerBudget.Dec);

                JObject seriesObjIncome = new JObject(
                    new JProperty("name", "Budget Current Year"),
                    new JProperty("type", "column"),
                    new JProperty("data", budgetsData)
                );

                series.Add(seriesObjIncome);
            }

            // j is incremented for every year, even when that year adds no series, so each name
            // stays tied to its year. If only the current year has history, that single line
            // series is still named "Actual Current Year".
            int j = 0;
            foreach (int year in years)
            {
                if (monthlySalesHistories != null && monthlySalesHistories.Count > 0)
                {
                    // MonthlyPeriod is split on '-' and the first part is compared with the year,
                    // so a period such as "2023-04" counts toward 2023. The second part must be a
                    // two-digit month for the filters below to match it.
                    List<MonthlySalesHistory> thisYearMonthlySalesHistories = monthlySalesHistories.Where(x => x.MonthlyPeriod.Split("-")[0] == year.ToString()).ToList();

                    // A year with no history rows adds no series at all, so the result can hold
                    // anywhere from zero to three series.
                    if (thisYearMonthlySalesHistories != null && thisYearMonthlySalesHistories.Count > 0)
                    {
                        budgetsData = new List<string>();
                        List<MonthlySalesHistory> mshJan = thisYearMonthlySalesHistories.Where(x => x.MonthlyPeriod.Split("-")[1] == "01").ToList();
                        List<MonthlySalesHistory> mshFeb = thisYearMonthlySalesHistories.Where(x => x.MonthlyPeriod.Split("-")[1] == "02").ToList();
                        List<MonthlySalesHistory> mshMar = thisYearMonthlySalesHistories.Where(x => x.MonthlyPeriod.Split("-")[1] == "03").ToList();
                        List<MonthlySalesHistory> mshApr = thisYearMonthlySalesHistories.Where(x => x.MonthlyPeriod.Split("-")[1] == "04").ToList();
                        List<MonthlySalesHistory> mshMay = thisYearMonthlySalesHistories.Where(x => x.MonthlyPeriod.Split("-")[1] == "05").ToList();
                        List<MonthlySalesHistory> mshJun = thisYearMonthlySalesHistories.Where(x => x.MonthlyPeriod.Split("-")[1] == "06").ToList();
                        List<MonthlySalesHistory> mshJul = thisYearMonthlySalesHistories.Where(x => x.MonthlyPeriod.Split("-")[1] == "07").ToList();
                        List<MonthlySalesHistory> mshAug = thisYearMonthlySalesHistories.Where(x => x.MonthlyPeriod.Split("-")[1] == "08").ToList();
                        List<MonthlySalesHistory> mshSep = thisYearMonthlySalesHistories.Where(x => x.MonthlyPeriod.Split("-")[1] == "09").ToList();
                        List<MonthlySalesHistory> mshOct = thisYearMonthlySalesHistories.Where(x => x.MonthlyPeriod.Split("-")[1] == "10").ToList();
                        List<MonthlySalesHistory> mshNov = thisYearMonthlySalesHistories.Where(x => x.MonthlyPeriod.Split("-")[1] == "11").ToList();
                        List<MonthlySalesHistory> mshDec = thisYearMonthlySalesHistories.Where(x => x.MonthlyPeriod.Split("-")[1] == "12").ToList();

                        // Each month is the sum of GrossAmount over its rows, converted to a
                        // string with the current culture's formatting. A month with no rows
                        // becomes "0".
                        budgetsData.Add(mshJan != null && mshJan.Count > 0 ? mshJan.Sum(x => x.GrossAmount).ToString() : "0");
                        budgetsData.Add(mshFeb != null && mshFeb.Count > 0 ? mshFeb.Sum(x => x.GrossAmount).ToString() : "0");
                        budgetsData.Add(mshMar != null && mshMar.Count > 0 ? mshMar.Sum(x => x.GrossAmount).ToString() : "0");
                        budgetsData.Add(mshApr != null && mshApr.Count > 0 ? mshApr.Sum(x => x.GrossAmount).ToString() : "0");
                        budgetsData.Add(mshMay != null && mshMay.Count > 0 ? mshMay.Sum(x => x.GrossAmount).ToString() : "0");
                        budgetsData.Add(mshJun != null && mshJun.Count > 0 ? mshJun.Sum(x => x.GrossAmount).ToString() : "0");
                        budgetsData.Add(mshJul != null && mshJul.Count > 0 ? mshJul.Sum(x => x.GrossAmount).ToString() : "0");
                        budgetsData.Add(mshAug != null && mshAug.Count > 0 ? mshAug.Sum(x => x.GrossAmount).ToString() : "0");
                        budgetsData.Add(mshSep != null && mshSep.Count > 0 ? mshSep.Sum(x => x.GrossAmount).ToString() : "0");
                        budgetsData.Add(mshOct != null && mshOct.Count > 0 ? mshOct.Sum(x => x.GrossAmount).ToString() : "0");
                        budgetsData.Add(mshNov != null && mshNov.Count > 0 ? mshNov.Sum(x => x.GrossAmount).ToString() : "0");
                        budgetsData.Add(mshDec != null && mshDec.Count > 0 ? mshDec.Sum(x => x.GrossAmount).ToString() : "0");

                        JObject seriesObjIncome = new JObject(
                            new JProperty("name", seriesName[j]),
                            new JProperty("type", "line"),
                            new JProperty("data", budgetsData)
                        );

                        // Actual-sales series always come after the budget series when that one
                        // exists.
                        series.Add(seriesObjIncome);
                    }
                }

                j = j + 1;
            }

            // Here the series array sits directly under "series", unlike the nested "this-week"
            // form used for consignments.
            JObject jobj = new JObject(new JProperty("labels", labels), new JProperty("series", series));

            return jobj;
        }
    }
}
