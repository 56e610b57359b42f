/*
 * Turns customer sales and financial records into dashboard data: JSON chart payloads with a
 * "labels" array and a "series.data" array, and typed per-year summaries. GetAverageDashboardData
 * and GetServiceTypeDashboardData fetch one calendar year per requested year through the dashboard
 * repository and pass each year's rows to a per-year builder. Each per-year builder matches
 * CustCode against the customer list so that a series or row carries the customer's BusName. Rows
 * whose customer code has no match in that list produce no series or row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EntityModel;
using EntityModel.UiModels;
using Newtonsoft.Json.Linq;
using EntityModel.Models;

namespace BusinessTeir.BusinessObjects
{
    public partial class DashboardManager : RootManager
    {
        /// <summary>
        /// Emits one "area" series per matched customer, holding twelve monthly sales totals for
        /// the given year in January-to-December order. A month with no rows contributes 0, because
        /// Sum over an empty sequence is 0. For example, two "03" rows of 40 and 60 give 100 in the
        /// third slot.
        /// </summary>
        public JObject GetSpentYearlyDataCount(List<MonthlySalesHistoryDBData> dbDataList, List<Strcustr> strcustrs, string year)
        {
            List<string> labels = new List<string>();
            List<double> yearlyCount = new List<double>();
            JArray jContent = new JArray();
            // Customer order follows the first appearance of each code in dbDataList, so labels[i]
            // and jContent[i] name the same customer.
            foreach (var data in dbDataList.Where(x => x.CustCode != null).Select(x => x.CustCode).Distinct())
            {
                Strcustr strcustr = strcustrs.Where(x => x.CustCode == data).FirstOrDefault();
                if (strcustr != null)
                {
                    labels.Add(strcustr.BusName);
                    yearlyCount = new List<double>();
                    // PeriodYear and PeriodMonth are compared as strings, so months must be
                    // two-digit, zero-padded values such as "01" to match.
                    yearlyCount.Add(dbDataList.Where(x => x.CustCode == data && x.PeriodYear == year && x.PeriodMonth == "01").Sum(x => x.SalesAmount));
                    yearlyCount.Add(dbDataList.Where(x => x.CustCode == data && x.PeriodYear == year && x.PeriodMonth == "02").Sum(x => x.SalesAmount));
                    yearlyCount.Add(dbDataList.Where(x => x.CustCode == data && x.PeriodYear == year && x.PeriodMonth == "03").Sum(x => x.SalesAmount));
                    yearlyCount.Add(dbDataList.Where(x => x.CustCode == data && x.PeriodYear == year && x.PeriodMonth == "04").Sum(x => x.SalesAmount));
                    yearlyCount.Add(dbDataList.Where(x => x.CustCode == data && x.PeriodYear == year && x.PeriodMonth == "05").Sum(x => x.SalesAmount));
                    yearlyCount.Add(dbDataList.Where(x => x.CustCode == data && x.PeriodYear == year && x.PeriodMonth == "06").Sum(x => x.SalesAmount));
                    yearlyCount.Add(dbDataList.Where(x => x.CustCode == data && x.PeriodYear == year && x.PeriodMonth == "07").Sum(x => x.SalesAmount));
                    yearlyCount.Add(dbDataList.Where(x => x.CustCode == data && x.PeriodYear == year && x.PeriodMonth == "08").Sum(x => x.SalesAmount));
                    yearlyCount.Add(dbDataList.Where(x => x.CustCode == data && x.PeriodYear == year && x.PeriodMonth == "09").Sum(x => x.SalesAmount));
                    yearlyCount.Add(dbDataList.Where(x => x.CustCode == data && x.PeriodYear == year && x.PeriodMonth == "10").Sum(x => x.SalesAmount));
                    yearlyCount.Add(dbDataList.Where(x => x.CustCode == data && x.PeriodYear == year && x.PeriodMonth == "11").Sum(x => x.SalesAmount));
                    yearlyCount.Add(dbDataList.Where(x => x.CustCode == data && x.PeriodYear == year && x.PeriodMonth == "12").Sum(x => x.SalesAmount));
                    JObject subJContent = new JObject(new JProperty("name", strcustr.BusName), new JProperty("type", "area"), new JProperty("data", yearlyCount));
                    jContent.Add(subJContent);
                }
            }
            JObject series = new JObject(new JProperty("data", jContent));
            JObject allData = new JObject(new JProperty("labels", labels), new JProperty("series", series));
            return allData;
        }

        public JObject GetConsignmentCountByCustomer(string custCode, string year, List<Strcustr> strcustrs)
        {
            // Builds a whole-year day/month/year range. For example, year "2020" gives
            // "01/01/2020-31/12/2020".
            string criteria = string.Format("01/01/{0}-31/12/{0}", year);
            List<FinancialDBData> dbDataList = GetDashboardRepository().GetFinancialDashboardData(criteria, custCode, null, null);
            List<string> labels = new List<string>();
            List<int> yearlyCounts = new List<int>();
            JArray jContent = new JArray();
            IEnumerable<string> customerCodes = dbDataList.Where(x => x.CustCode != null).Select(x => x.CustCode).Distinct();
            // The service-type list is taken from every row, including rows of customers with no
            // match in strcustrs. The same ordered list is reused for each customer, so each
            // series' data lines up index by index with the labels.
            IEnumerable<string> serviceTypes = dbDataList.Where(x => x.ServiceType != null).Select(x => x.ServiceType).Distinct();

            foreach (var customer in customerCodes)
            {
                yearlyCounts = new List<int>();
                Strcustr stcustomer = strcustrs.Where(x => x.CustCode == customer).FirstOrDefault();
                if (stcustomer != null)
                {
                    foreach (var data in serviceTypes)
                    {
                        // Labels are appended only for the first matched customer, so the label
                        // list holds each service type once.
                        if (jContent.Count == 0) labels.Add(data);
                        // Counts rows rather than summing an amount. A service type the customer
                        // never used still gets a 0, which keeps the array the same length as the
                        // labels.
                        yearlyCounts.Add(dbDataList.Where(x => x.CustCode == customer && x.ServiceType == data).Count());
                    }
                    JObject subJContent = new JObject(new JProperty("name", stcustomer.BusName), new JProperty("type", "bar"), new JProperty("data", yearlyCounts));
                    jContent.Add(subJContent);
                }
            }
            JObject series = new JObject(new JProperty("data", jContent));
            JObject allData = new JObject(new JProperty("labels", labels), new JProperty("series", series));
            return allData;
        }
        /// <summary>
        /// Expects at least three comma-separated years. Only the first three are read, and
        /// indexing [2] needs a third entry to exist.
        /// </summary>
        public AverageDashboardData GetAverageDashboardData(string custCode, string years)
        {
            string firstYearCriteria = string.Format("01/01/{0}-31/12/{0}", years.Split(',')[0]);
            string secondYearCriteria = string.Format("01/01/{0}-31/12/{0}", years.Split(',')[1]);
            string thirdYearCriteria = string.Format("01/01/{0}-31/12/{0}", years.Split(',')[2]);
            var firstYearDbData = GetDashboardRepository().GetFinancialDashboardData(firstYearCriteria, custCode, null, null);
            var secondYearDbData = GetDashboardRepository().GetFinancialDashboardData(secondYearCriteria, custCode, null, null);
            var thirdYearDbData = GetDashboardRepository().GetFinancialDashboardData(thirdYearCriteria, custCode, null, null);
            // One customer list is loaded and shared by all three yearly summaries, which keeps
            // business names consistent across the years.
            List<Strcustr> strcustrs = GetStrCustrRepository().GetCustomerListByCustomerCodes(custCode);
            AverageDashboardData averageDashboardData = new AverageDashboardData();
            averageDashboardData.firstYearData = GetAverageYearlyAmount(firstYearDbData, strcustrs);
            averageDashboardData.secondYearData = GetAverageYearlyAmount(secondYearDbData, strcustrs);
            averageDashboardData.thirdYearData = GetAverageYearlyAmount(thirdYearDbData, strcustrs);
            return averageDashboardData;
        }
        /// <summary>
        /// Returns one row per matched customer, each holding six two-decimal averages over that
        /// customer's rows: Amount, ChargeableWeight, Cubed, Deadweight, Items and TotalVol. A
        /// final "Total" row is appended at the end.
        /// </summary>
        public List<AmountData> GetAverageYearlyAmount(List<FinancialDBData> dbDataList, List<Strcustr> strcustrs)
        {
            List<AmountData> amountDataData = new List<AmountData>();
            // The set of customers comes from the data rows themselves, not from strcustrs.
            foreach (var data in dbDataList.Where(x => x.CustCode != null).Select(x => x.CustCode).Distinct())
            {
                Strcustr strcustr = strcustrs.Where(x => x.CustCode == data).FirstOrDefault();
                if (strcustr != null)
                {
                    List<FinancialDBData> stateDbDataList = dbDataList.Where(x => x.CustCode == data).ToList();
                    AmountData amountData = new AmountData();
                    // stateCode carries the customer's business name, not a state code.
                    amountData.stateCode = strcustr.BusName;
                    amountData.value1 = stateDbDataList.Count == 0 ? 0 : Math.Round(stateDbDataList.Average(x => x.Amount),2);
                    amountData.value2 = stateDbDataList.Count == 0 ? 0 : Math.Round(stateDbDataList.Average(x => x.ChargeableWeight),2);
                    amountData.value3 = stateDbDataList.Count == 0 ? 0 : Math.Round(stateDbDataList.Average(x => x.Cubed),2);
                    amountData.value4 = stateDbDataList.Count == 0 ? 0 : Math.Round(stateDbDataList.Average(x => x.Deadweight),2);
                    amountData.value5 = stateDbDataList.Count == 0 ? 0 : Math.Round(stateDbDataList.Average(x => x.Items),2);
                    amountData.value6 = stateDbDataList.Count == 0 ? 0 : Math.Round(stateDbDataList.Average(x => x.TotalVol),2);
                    amountDataData.Add(amountData);
                }
            }
            // The Total row adds up the already rounded per-customer averages rather than
            // averaging all rows. For example, customer averages of 12.5 and 7.25 give a Total of
            // 19.75. With no matched customers, the result is just a Total row of zeros.
            AmountData amountDataTotal = new AmountData();
            amountDataTotal.stateCode = "Total";
            amountDataTotal.value1 = amountDataData.Sum(x => x.value1);
            amountDataTotal.value2 = amountDataData.Sum(x => x.value2);
            amountDataTotal.value3 = amountDataData.Sum(x => x.value3);
            amountDataTotal.value4 = amountDataData.Sum(x => x.value4);
            amountDataTotal.value5 = amountDataData.Sum(x => x.value5);
            amountDataTotal.value6 = amountDataData.Sum(x => x.value6);
            amountDataData.Add(amountDataTotal);
            return amountDataData;
        }

        public ServiceTypeDashboardData GetServiceTypeDashboardData(string custCode, string years)
        {
            // Each entry is parsed with int.Parse, so a non-numeric year makes parsing fail before
            // any query runs. The parsed list is used only for its count.
            var yearList = years.Split(',').Select(int.Parse).ToList();
            List<FinancialDBData> firstYearDbData = new List<FinancialDBData>();
            List<FinancialDBData> secondYearDbData = new List<FinancialDBData>();
            List<FinancialDBData> thirdYearDbData = new List<FinancialDBData>();
            // Each of the up to three years is queried only when that many years were supplied.
            // Otherwise its list stays empty.
            if (yearList.Count() > 0)
            {
                string firstYearCriteria = string.Format("01/01/{0}-31/12/{0}", years.Split(',')[0]);
                firstYearDbData = GetDashboardRepository().GetFinancialDashboardData(firstYearCriteria, custCode, null, null);
            }
            if (yearList.Count() > 1)
            {
                string secondYearCriteria = string.Format("01/01/{0}-31/12/{0}", years.Split(',')[1]);
                secondYearDbData = GetDashboardRepository().GetFinancialDashboardData(secondYearCriteria, custCode, null, null);
            }
            if (yearList.Count() > 2)
            {
                string thirdYearCriteria = string.Format("01/01/{0}-31/12/{0}", years.Split(',')[2]);
                thirdYearDbData = GetDashboardRepository().GetFinancialDashboardData(thirdYearCriteria, custCode, null, null);
            }
            // Keeps only the customer whose code equals custCode exactly. When none matches, an
            // empty business name is passed on.
            Strcustr strcustr = GetStrCustrRepository().GetCustomerListByCustomerCodes(custCode).Where(x => x.CustCode == custCode).FirstOrDefault();
            ServiceTypeDashboardData serviceTypeDashboardData = new ServiceTypeDashboardData();
            // The first year is always built, even from an empty list. The second and third years
            // are set to null when they have no rows, so callers must handle a null for missing
            // years.
            serviceTypeDashboardData.firstYearData = GetServiceTypeYearly(firstYearDbData, strcustr == null ? "" : strcustr.BusName, custCode);
            serviceTypeDashboardData.secondYearData = secondYearDbData.Count()==0?null : GetServiceTypeYearly(secondYearDbData, strcustr == null ? "" : strcustr.BusName, custCode);
            serviceTypeDashboardData.thirdYearData = thirdYearDbData.Count() == 0 ? null : GetServiceTypeYearly(thirdYearDbData, strcustr == null ? "" : strcustr.BusName, custCode);
            return serviceTypeDashboardData;
        }

    }
}
