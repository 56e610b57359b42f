/*
 * Builds financial dashboard data and CSV exports from repository rows: per-state spend sums, a
 * sender-by-receiver state amount table, and per-customer monthly sales for a year. The dashboard
 * methods fetch monthly sales history and customer records for a customer code, then pass both
 * lists to GetTotalYearlyAmount and the other helpers. The CSV exports fetch data the same way and
 * call the same helpers, so export rows match the dashboard rows. GetTotalReceiverAmount and
 * GetTotalYearlyAmount each append a final "Total" row that sums every value column of the rows
 * before it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Newtonsoft.Json.Linq;
using System;
using Newtonsoft.Json;
using EntityModel.UiModels;
using EntityModel.Models;

namespace BusinessTeir.BusinessObjects
{
    public partial class DashboardManager : RootManager
    {
       
        /// <summary>
        /// Sums Amount per distinct non-null receiver state, rounds each sum to two decimals, and
        /// keeps only sums above zero. The result holds parallel "labels" and "series" arrays,
        /// where the same index means the same state. Example: rows (NSW, 10.004), (NSW, 5), (VIC,
        /// -3) give labels ["NSW"] and series [15.0]. An empty input gives two empty arrays.
        /// </summary>
        public JObject GetTotalReceiverStateAmount(List<FinancialDBData> dbDataList)
        {
            List<string> stateCode = new List<string>();
            List<double> totalAmount = new List<double>();
            // Each distinct state then rescans the whole list for its sum, so the cost grows with
            // states times rows.
            var statelist = dbDataList.Where(x => x.ReceiverState != null).Select(x => x.ReceiverState).Distinct();
            foreach(string stateData in statelist)
            {
                double stateCodeTotalSum = Math.Round(dbDataList.Where(x => x.ReceiverState == stateData).Sum(x => x.Amount),2);
                // The filter runs on the rounded sum, so a state whose total rounds to 0.00 or
                // below is left out of both the chart and its CSV export.
                if (stateCodeTotalSum > 0)
                {
                    stateCode.Add(stateData);
                    totalAmount.Add((double)stateCodeTotalSum);
                }
            }
            // Both arrays are built from lists filled in the same loop, which keeps their indices
            // aligned for readers that index them by position.
            JToken stateCodes = new JArray(stateCode);
            JToken amounts = new JArray(totalAmount);

            JObject jsonObject =  new JObject
            {

                new JProperty("labels", stateCodes),
                new JProperty("series", amounts)
            };
            
            return jsonObject;
        }


        /// <summary>
        /// Each row is one distinct receiver state, but its values sum rows where that state is the
        /// sender. value1 to value8 are the amounts sent to ACT, NSW, NT, QLD, SA, TAS, VIC and WA,
        /// matching the sender-wise CSV header order. A state that only sends never gets a row, and
        /// receivers outside these eight codes count nowhere. Example: (VIC→NSW, 20) and (NSW→VIC,
        /// 5) give NSW value7 = 5 and VIC value2 = 20.
        /// </summary>
        public List<AmountData> GetTotalReceiverAmount(List<FinancialDBData> dbDataList)
        {
            List<AmountData> transactionData = new List<AmountData>();
            var statelist = dbDataList.Where(x => x.ReceiverState != null).Select(x => x.ReceiverState).Distinct();
            foreach (string stateData in statelist)
            {
                if (stateData!= null)
                {
                    AmountData _data = new AmountData();
                    _data.stateCode = stateData;
                    _data.value1 = Math.Round(dbDataList.Where(x => x.SenderState == stateData && x.ReceiverState=="ACT").Sum(x => x.Amount), 2);
                    _data.value2 = Math.Round(dbDataList.Where(x => x.SenderState == stateData && x.ReceiverState == "NSW").Sum(x => x.Amount), 2);
                    _data.value3 = Math.Round(dbDataList.Where(x => x.SenderState == stateData && x.ReceiverState == "NT").Sum(x => x.Amount), 2);
                    _data.value4 = Math.Round(dbDataList.Where(x => x.SenderState == stateData && x.ReceiverState == "QLD").Sum(x => x.Amount), 2);
                    _data.value5 = Math.Round(dbDataList.Where(x => x.SenderState == stateData && x.ReceiverState == "SA").Sum(x => x.Amount), 2);
                    _data.value6 = Math.Round(dbDataList.Where(x => x.SenderState == stateData && x.ReceiverState == "TAS").Sum(x => x.Amount), 2);
                    _data.value7 = Math.Round(dbDataList.Where(x => x.SenderState == stateData && x.ReceiverState == "VIC").Sum(x => x.Amount), 2);
                    _data.value8 = Math.Round(dbDataList.Where(x => x.SenderState == stateData && x.ReceiverState == "WA").Sum(x => x.Amount), 2);
                    transactionData.Add(_data);
                }
            }
            // The Total row sums the per-row values after they were rounded, and it carries the
            // label "Total" in stateCode.
            AmountData total = new AmountData();
            total.stateCode = "Total";
            total.value1 = transactionData.Sum(x => x.value1);
            total.value2 = transactionData.Sum(x => x.value2);
            total.value3 = transactionData.Sum(x => x.value3);
            total.value4 = transactionData.Sum(x => x.value4);
            total.value5 = transactionData.Sum(x => x.value5);
            total.value6 = transactionData.Sum(x => x.value6);
            total.value7 = transactionData.Sum(x => x.value7);
            total.value8 = transactionData.Sum(x => x.value8);

            transactionData.Add(total);

            return transactionData;
        }

        /// <summary>
        /// Expects a comma-separated list of at least three years and uses only the first three
        /// entries. Fewer entries make the Split indexing throw. Entries are not trimmed, so "2021,
        /// 2022" passes " 2022" with its space. All three counts reuse the two lists fetched once
        /// here.
        /// </summary>
        public FinancialYearlyChartDashboardData GetFinancialSpendYearlyComparisionDashboardData(string custCode, string years)
        {
            List<MonthlySalesHistoryDBData> morehirsstrcustrDBData = GetDashboardRepository().GetMonthlySalesHistoryDashboardData(custCode);
            List<Strcustr> strcustrs = GetStrCustrRepository().GetCustomerListByCustomerCodes(custCode);

            FinancialYearlyChartDashboardData result = new FinancialYearlyChartDashboardData()
            {
                firstYearData = (GetSpentYearlyDataCount(morehirsstrcustrDBData, strcustrs, years.Split(',')[0].ToString())).ToString(),
                secondYearData = (GetSpentYearlyDataCount(morehirsstrcustrDBData, strcustrs, years.Split(',')[1].ToString())).ToString(),
                thirdYearData = (GetSpentYearlyDataCount(morehirsstrcustrDBData, strcustrs, years.Split(',')[2].ToString())).ToString()
            };
            return result;
        }

        /// <summary>
        /// Unlike the other two fields, the consignment count is looked up from custCode and the
        /// year, not from the fetched sales history.
        /// </summary>
        public FinancialYearlyDashboardData GetFinancialSpendYearlyDashboardData(string custCode,string years)
        {
            List<MonthlySalesHistoryDBData> morehirsstrcustrDBData = GetDashboardRepository().GetMonthlySalesHistoryDashboardData(custCode);
            List<Strcustr> strcustrs = GetStrCustrRepository().GetCustomerListByCustomerCodes(custCode);
            FinancialYearlyDashboardData result = new FinancialYearlyDashboardData()
            {
                yearlyData = (GetSpentYearlyDataCount(morehirsstrcustrDBData, strcustrs, years)).ToString(),
                yearlytotalAmount = GetTotalYearlyAmount(morehirsstrcustrDBData, strcustrs, years),
                consignmentCountByCustomer = (GetConsignmentCountByCustomer(custCode, years, strcustrs)).ToString()

            };

            return result;
        }

        /// <summary>
        /// Builds one row per distinct non-null CustCode in the history that also has a matching
        /// customer record, labelled with that record's BusName. value1 to value12 are that
        /// customer's sales for months "01" to "12" of the given year, each rounded to two
        /// decimals. Both year and month are matched by exact string equality, so a month stored as
        /// "1" would not match "01".
        /// </summary>
        public List<AmountData> GetTotalYearlyAmount(List<MonthlySalesHistoryDBData> dbDataList, List<Strcustr> strcustrs, string year)
        {
            List<AmountData> transactionData = new List<AmountData>();
            var statelist = dbDataList.Where(x => x.CustCode != null).Select(x => x.CustCode).Distinct();
            foreach (string stateData in statelist)
            {
                // If several customer records share a code, only the first one names the row.
                // Codes with no record are dropped entirely and add nothing to Total.
                Strcustr strcustrData = strcustrs.Where(x => x.CustCode == stateData).FirstOrDefault();

                if (strcustrData != null)
                {
                    AmountData _data = new AmountData();
                    _data.stateCode = strcustrData.BusName;
                    _data.value1 = Math.Round(dbDataList.Where(x => x.CustCode == stateData && x.PeriodYear == year && x.PeriodMonth == "01").Sum(x => x.SalesAmount), 2);
                    _data.value2 = Math.Round(dbDataList.Where(x => x.CustCode == stateData && x.PeriodYear == year && x.PeriodMonth == "02").Sum(x => x.SalesAmount), 2);
                    _data.value3 = Math.Round(dbDataList.Where(x => x.CustCode == stateData && x.PeriodYear == year && x.PeriodMonth == "03").Sum(x => x.SalesAmount), 2);
                    _data.value4 = Math.Round(dbDataList.Where(x => x.CustCode == stateData && x.PeriodYear == year && x.PeriodMonth == "04").Sum(x => x.SalesAmount), 2);
                    _data.value5 = Math.Round(dbDataList.Where(x => x.CustCode == stateData && x.PeriodYear == year && x.PeriodMonth == "05").Sum(x => x.SalesAmount), 2);
                    _data.value6 = Math.Round(dbDataList.Where(x => x.CustCode == stateData && x.PeriodYear == year && x.PeriodMonth == "06").Sum(x => x.SalesAmount), 2);
                    _data.value7 = Math.Round(dbDataList.Where(x => x.CustCode == stateData && x.PeriodYear == year && x.PeriodMonth == "07").Sum(x => x.SalesAmount), 2);
                    _data.value8 = Math.Round(dbDataList.Where(x => x.CustCode == stateData && x.PeriodYear == year && x.PeriodMonth == "08").Sum(x => x.SalesAmount), 2);
                    _data.value9 = Math.Round(dbDataList.Where(x => x.CustCode == stateData && x.PeriodYear == year && x.PeriodMonth == "09").Sum(x => x.SalesAmount), 2);
                    _data.value10 = Math.Round(dbDataList.Where(x => x.CustCode == stateData && x.PeriodYear == year && x.PeriodMonth == "10").Sum(x => x.SalesAmount), 2);
                    _data.value11 = Math.Round(dbDataList.Where(x => x.CustCode == stateData && x.PeriodYear == year && x.PeriodMonth == "11").Sum(x => x.SalesAmount), 2);
                    _data.value12 = Math.Round(dbDataList.Where(x => x.CustCode == stateData && x.PeriodYear == year && x.PeriodMonth == "12").Sum(x => x.SalesAmount), 2);
                    transactionData.Add(_data);
                }
            }
            // The Total row sums each month over the customer rows only, so customers without a
            // customer record stay out of it.
            AmountData total = new AmountData();
            total.stateCode = "Total";
            total.value1 = transactionData.Sum(x => x.value1);
            total.value2 = transactionData.Sum(x => x.value2);
            total.value3 = transactionData.Sum(x => x.value3);
            total.value4 = transactionData.Sum(x => x.value4);
            total.value5 = transactionData.Sum(x => x.value5);
            total.value6 = transactionData.Sum(x => x.value6);
            total.value7 = transactionData.Sum(x => x.value7);
            total.value8 = transactionData.Sum(x => x.value8);
            total.value9 = transactionData.Sum(x => x.value9);
            total.value10 = transactionData.Sum(x => x.value10);
            total.value11 = transactionData.Sum(x => x.value11);
            total.value12 = transactionData.Sum(x => x.value12);

            transactionData.Add(total);

            return transactionData;
        }
        

        /// <summary>
        /// The yearly spend table of GetFinancialSpendYearlyDashboardData as CSV: one line per
        /// customer with its twelve monthly sales and their total, then the Total line.
        /// </summary>
        public string GetSpentYearlyExportCSV(string custCode, string year)
        {
            // Fetches the same data as GetFinancialSpendYearlyDashboardData, so the CSV matches
            // the dashboard table.
            List<MonthlySalesHistoryDBData> morehirsstrcustrDBData = GetDashboardRepository().GetMonthlySalesHistoryDashboardData(custCode);
            List<Strcustr> strcustrs = GetStrCustrRepository().GetCustomerListByCustomerCodes(custCode);
            List<AmountData> yearlytotalAmount = GetTotalYearlyAmount(morehirsstrcustrDBData, strcustrs, year);

            List<string> header = new List<string> { "Customer" };
            // Month keys are zero-padded ("01" to "12") so the header columns line up with value1
            // to value12.
            for (int month = 1; month <= 12; month++)
            {
                header.Add(GetMonthName(month.ToString().PadLeft(2, '0')));
            }
            header.Add("Total");

            var stringBuilder = new System.Text.StringBuilder();
            stringBuilder.AppendLine(string.Join(",", header));
            foreach (AmountData data in yearlytotalAmount)
            {
                // Cell order must follow the header: customer label, twelve months, then total.
                // Every cell goes through CsvCell before joining.
                var td = new List<string> { data.stateCode, data.value1.ToString(), data.value2.ToString(), data.value3.ToString(), data.value4.ToString(),
                    data.value5.ToString(), data.value6.ToString(), data.value7.ToString(), data.value8.ToString(), data.value9.ToString(),
                    data.value10.ToString(), data.value11.ToString(), data.value12.ToString(), data.total.ToString() };
                stringBuilder.AppendLine(string.Join(",", td.Select(CsvCell)));
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// The receiver spend chart of GetFinancialReceiverStateDashboardData as CSV: one line per
        /// receiver state with its summed amount, leaving out null states and rounded totals of
        /// zero or below as the chart does.
        /// </summary>
        public string GetFinancialReceiver_ReceiverSpendExportCSV(string custCode, string dateRange)
        {
            // Each "$" in the range becomes "/" before the range reaches the repository. The two
            // trailing filters are passed as null.
            dateRange = dateRange.Replace("$", "/");
            var dbDataList = GetDashboardRepository().GetFinancialDashboardData(dateRange, custCode, null, null);

            var stringBuilder = new System.Text.StringBuilder();
            stringBuilder.AppendLine(string.Join(",", new List<string> { "Receiver State", "Spend" }));
            // Reuses the chart builder, so the CSV has the same states, rounding and positive-only
            // filter as the chart.
            JObject chart = GetTotalReceiverStateAmount(dbDataList);
            // labels and series come from parallel lists of equal length, so one index walks both.
            for (int i = 0; i < chart["labels"].Count(); i++)
            {
                stringBuilder.AppendLine(string.Join(",", new List<string> { (string)chart["labels"][i], ((double)chart["series"][i]).ToString() }.Select(CsvCell)));
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// The consignment count by service type of GetFinancialReceiverStateDashboardData as CSV:
        /// one line per non-null service type with its consignment count.
        /// </summary>
        public string GetFinancialReceiver_ServiceTypeExportCSV(string custCode, string dateRange)
        {
            dateRange = dateRange.Replace("$", "/");
            var dbDataList = GetDashboardRepository().GetFinancialDashboardData(dateRange, custCode, null, null);

            var stringBuilder = new System.Text.StringBuilder();
            stringBuilder.AppendLine(string.Join(",", new List<string> { "Service Type", "Consignment Count" }));
            // GetConsignmentCount's result is read by index below.
            JObject chart = GetConsignmentCount(dbDataList);
            for (int i = 0; i < chart["labels"].Count(); i++)
            {
                // Each count is read from series → data[0] → data at index i, so that nested shape
                // must hold and stay aligned with labels.
                stringBuilder.AppendLine(string.Join(",", new List<string> { (string)chart["labels"][i], ((int)chart["series"]["data"][0]["data"][i]).ToString() }.Select(CsvCell)));
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// The state table of GetFinancialReceiverStateDashboardData (GetTotalReceiverAmount) as
        /// CSV: one line per state with its amount to each receiver state and their total, then the
        /// Total line.
        /// </summary>
        public string GetFinancialReceiver_SenderWiseExportCSV(string custCode, string dateRange)
        {
            dateRange = dateRange.Replace("$", "/");
            var dbDataList = GetDashboardRepository().GetFinancialDashboardData(dateRange, custCode, null, null);
            // The list already ends with its Total row, so the loop writes that row last without
            // extra handling.
            List<AmountData> totalSenderAmount = GetTotalReceiverAmount(dbDataList);

            var stringBuilder = new System.Text.StringBuilder();
            // Column order here must match the value1 to value8 order in GetTotalReceiverAmount.
            stringBuilder.AppendLine(string.Join(",", new List<string> { "State", "ACT", "NSW", "NT", "QLD", "SA", "TAS", "VIC", "WA", "Total" }));
            foreach (AmountData data in totalSenderAmount)
            {
                // The cells are state, the eight receiver amounts, then total, matching the ten
                // header columns.
                var td = new List<string> { data.stateCode, data.value1.ToString(), data.value2.ToString(), data.value3.ToString(), data.value4.ToString(),
                    data.value5.ToString(), data.value6.ToString(), data.value7.ToString(), data.value8.ToString(), data.total.ToString() };
                stringBuilder.AppendLine(string.Join(",", td.Select(CsvCell)));
            }
            return stringBuilder.ToString();
        }

    }
}
