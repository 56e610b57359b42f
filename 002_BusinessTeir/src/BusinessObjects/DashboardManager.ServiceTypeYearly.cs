/*
 * Builds per-service-type average rows for one customer plus a closing Total row, and maps
 * two-digit month codes to English month names. GetServiceTypeYearly takes its service types from
 * every row passed in, but averages only the rows that match the customer code, then appends the
 * Total row last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EntityModel;
using EntityModel.UiModels;
using System.Data;
using Microsoft.Reporting.NETCore;

namespace BusinessTeir.BusinessObjects
{
    public partial class DashboardManager : RootManager
    {
        #region   Amount Calculation
        public List<AmountData> GetServiceTypeYearly(List<FinancialDBData> dbDataList, string custBusinessName, string custCode)
        {
            List<AmountData> amountDataList = new List<AmountData>();

            // Null value remove

            foreach (var data in dbDataList.Where(x => x.ServiceType != null).Select(x => x.ServiceType).Distinct())
            {
                // The service types come from all rows, but this filter keeps only the given
                // customer's rows. A type used only by other customers still gets a row, with all
                // values zero.
                var subDBDataList = dbDataList.Where(x => x.CustCode == custCode && x.ServiceType == data).ToList();

                AmountData amountData = new AmountData();
                amountData.customerName = custBusinessName;
                amountData.stateCode = data;
                // The Count check is needed because Average throws on an empty sequence.
                // Math.Round to two digits rounds exact halves to the even digit by default.
                amountData.value1 = subDBDataList.Count == 0 ? 0 : Math.Round(subDBDataList.Average(x => x.Amount), 2);
                amountData.value2 = subDBDataList.Count == 0 ? 0 : Math.Round(subDBDataList.Average(x => x.ChargeableWeight), 2);
                amountData.value3 = subDBDataList.Count == 0 ? 0 : Math.Round(subDBDataList.Average(x => x.Cubed), 2);
                amountData.value4 = subDBDataList.Count == 0 ? 0 : Math.Round(subDBDataList.Average(x => x.Deadweight), 2);
                amountData.value5 = subDBDataList.Count == 0 ? 0 : Math.Round(subDBDataList.Average(x => x.Items), 2);
                amountData.value6 = subDBDataList.Count == 0 ? 0 : Math.Round(subDBDataList.Average(x => x.TotalVol), 2);

                amountDataList.Add(amountData);
            }

            // Total adds up the rounded averages rather than averaging all rows, so averages of
            // 10.5 and 4.25 give value1 = 14.75. It has no customerName and is always the last
            // element, all zeros when there are no service types.
            AmountData totalAmountData = new AmountData();
            totalAmountData.stateCode = "Total";
            totalAmountData.value1 = amountDataList.Sum(x => x.value1);
            totalAmountData.value2 = amountDataList.Sum(x => x.value2);
            totalAmountData.value3 = amountDataList.Sum(x => x.value3);
            totalAmountData.value4 = amountDataList.Sum(x => x.value4);
            totalAmountData.value5 = amountDataList.Sum(x => x.value5);
            totalAmountData.value6 = amountDataList.Sum(x => x.value6);
            amountDataList.Add(totalAmountData);

            return amountDataList;
        }
        public string GetMonthName(string code)
        {
            string name = "";
            // Only the zero-padded codes "01" to "12" match, so "1" or "13" leaves the name empty.
            switch (code)
            {
                case "01": name = "January"; break;
                case "02": name = "February"; break;
                case "03": name = "March"; break;
                case "04": name = "April"; break;
                case "05": name = "May"; break;
                case "06": name = "June"; break;
                case "07": name = "July"; break;
                case "08": name = "August"; break;
                case "09": name = "September"; break;
                case "10": name = "October"; break;
                case "11": name = "November"; break;
                case "12": name = "December"; break;
            }
            return name;
        }
        #endregion
    }
}
