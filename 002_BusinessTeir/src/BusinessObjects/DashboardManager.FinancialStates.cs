/*
 * Builds a customer's financial dashboard for a date range, grouped either by sending state or by
 * receiving state. Each of the two entry methods fetches rows once from the dashboard repository
 * and passes the same list to every chart builder and aggregate. The chart builders return
 * Newtonsoft JObjects holding a labels array and a series, which the entry methods turn into JSON
 * text with ToString. Each builder walks the distinct states or service types and re-scans the
 * whole list for each one, so cost grows with groups times rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EntityModel.UiModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BusinessTeir.BusinessObjects
{
    public partial class DashboardManager : RootManager
    {
        public FinancialSenderStateDashboardData GetFinancialSenderStateDashboardData(string custCode, string dateRange)
        {
            // Each '$' in the incoming range becomes '/', so "a$b" reaches the repository as
            // "a/b"; a null range throws here before any query runs.
            dateRange = dateRange.Replace("$", "/");
            var dbDataList = GetDashboardRepository().GetFinancialDashboardData(dateRange, custCode, null, null);

            // Every aggregate is guarded by Count == 0 because Average throws
            // InvalidOperationException on an empty sequence; the guard also makes empty results
            // read "0". Non-empty figures are rounded to two decimals and formatted with the
            // current culture's ToString. Example: ChargeableWeight values 1.005 and 2 give total
            // 3.01 (3.005 rounded) and average 1.5 (1.5025 rounded).
            var dashboardDataList = new FinancialSenderStateDashboardData
            {
                totalSendingStateSpend = GetTotalSendingStateSpend(dbDataList).ToString(),
                totalSendingStateAmount = GetTotalSendingStateAmount(dbDataList).ToString(),
                consignmentCount = GetConsignmentCount(dbDataList).ToString(),
                totalSenderAmount = GetTotalSenderAmount(dbDataList),
                totalConsignment = dbDataList.Count == 0 ? "0" : dbDataList.Count.ToString(),
                chargeableWeightTotal = dbDataList.Count == 0 ? "0" : Math.Round(dbDataList.Sum(x => x.ChargeableWeight), 2).ToString(),
                chargeableWeightAvg = dbDataList.Count == 0 ? "0" : Math.Round(dbDataList.Average(x => x.ChargeableWeight), 2).ToString(),
                deadWeightTotal = dbDataList.Count == 0 ? "0" : Math.Round(dbDataList.Sum(x => x.Deadweight), 2).ToString(),
                deadWeightAvg = dbDataList.Count == 0 ? "0" : Math.Round(dbDataList.Average(x => x.Deadweight), 2).ToString(),
                cubedTotal = dbDataList.Count == 0 ? "0" : Math.Round(dbDataList.Sum(x => x.Cubed), 2).ToString(),
                cubedAvg = dbDataList.Count == 0 ? "0" : Math.Round(dbDataList.Average(x => x.Cubed), 2).ToString(),
                itemsTotal = dbDataList.Count == 0 ? "0" : Math.Round(dbDataList.Sum(x => x.Items), 2).ToString(),
                itemsAvg = dbDataList.Count == 0 ? "0" : Math.Round(dbDataList.Average(x => x.Items), 2).ToString(),
                fuelLevyTotal = dbDataList.Count == 0 ? "0" : Math.Round(dbDataList.Sum(x => x.FuelLevy), 2).ToString(),
                fuelLevyAvg = dbDataList.Count == 0 ? "0" : Math.Round(dbDataList.Average(x => x.FuelLevy), 2).ToString(),
            };
            return dashboardDataList;
        }

        //total sending state spend series, labels
        public JObject GetTotalSendingStateSpend(List<FinancialDBData> dbDataList)
        {
            List<string> xAxis = new List<string>();
            List<double> yAxis = new List<double>();

            // Distinct drops repeated states and Where drops nulls, so each non-null state is
            // summed exactly once; rows with a null SenderState are left out of every bar.
            foreach (var data in dbDataList.Where(x => x.SenderState != null).Select(x => x.SenderState).Distinct())
            {
                double amount = Math.Round(dbDataList.Where(x => x.SenderState == data).Sum(x => x.Amount), 2);

                // States whose rounded total is zero or negative go into neither list, which keeps
                // labels and data aligned by index. Example: NSW 10.004 and 5 gives 15 and is
                // kept, while VIC -3 alone is dropped.
                if (amount > 0)
                {
                    xAxis.Add(data);
                    yAxis.Add(amount);
                }
            }

            // The result shape is {labels:[states], series:{data:[{name:"Spend", type:"column",
            // data:[amounts]}]}}, with the series wrapped in an extra object holding a one-element
            // array.
            var sd = new JObject(
                new JProperty("name", "Spend"),
                new JProperty("type", "column"),
                new JProperty("data", yAxis)
            );
            var da = new JArray();
            da.Add(sd);
            var s = new JObject(
                new JProperty("data", da)
            );

            var totalSenderSpend = new JObject(
                            new JProperty("labels", xAxis),
                            new JProperty("series", s)
                    );
            return totalSenderSpend;
        }

        //total sending state amount series, lables
        public JObject GetTotalSendingStateAmount(List<FinancialDBData> dbDataList)
        {
            List<string> xAxis = new List<string>();
            List<double> yAxis = new List<double>();

            // The states and amounts are computed exactly as in GetTotalSendingStateSpend,
            // including the positive-only filter; only the output shape differs.
            foreach (var data in dbDataList.Where(x => x.SenderState != null).Select(x => x.SenderState).Distinct())
            {
                double amount = Math.Round(dbDataList.Where(x => x.SenderState == data).Sum(x => x.Amount), 2);

                if (amount > 0)
                {
                    xAxis.Add(data);
                    yAxis.Add(amount);
                }
            }

            // Here series is the flat amount array, giving {labels:[states], series:[amounts]}
            // with no name or type wrapper.
            var totalSenderSpend = new JObject(
                            new JProperty("labels", xAxis),
                            new JProperty("series", yAxis)
                    );
            return totalSenderSpend;
        }

        //consignment count by service type series and categories
        public JObject GetConsignmentCount(List<FinancialDBData> dbDataList)
        {
            List<string> xAxis = new List<string>();
            List<int> yAxis = new List<int>();

            // Each distinct non-null service type gets the number of rows carrying it, so every
            // count is at least one and no zero filter is needed; rows with a null ServiceType are
            // counted nowhere.
            foreach (var data in dbDataList.Where(x => x.ServiceType != null).Select(x => x.ServiceType).Distinct())
            {
                xAxis.Add(data);
                yAxis.Add(dbDataList.Where(x => x.ServiceType == data).Count());
            }

            // The nesting matches the spend chart, but the chart type is "area" and the values are
            // integer counts rather than rounded amounts.
            var sd = new JObject(
                new JProperty("name", "Consignment Count"),
                new JProperty("type", "area"),
                new JProperty("data", yAxis)
            );
            var da = new JArray();
            da.Add(sd);
            var s = new JObject(
                new JProperty("data", da)
            );

            var totalSenderSpend = new JObject(
                            new JProperty("labels", xAxis),
                            new JProperty("series", s)
                    );
            return totalSenderSpend;
        }


        //sender total amount from each state
        public List<AmountData> GetTotalSenderAmount(List<FinancialDBData> dbDataList)
        {
            List<AmountData> dataList = new List<AmountData>();

            // One row is built per distinct non-null sender state, with its Amount split across
            // eight fixed receiver codes; value1 through value8 follow the order ACT, NSW, NT,
            // QLD, SA, TAS, VIC, WA. Rows whose ReceiverState is any other value or null add to no
            // column. Example: sender NSW shipping 2 to ACT and 10 plus 5 to VIC gives value1 = 2,
            // value7 = 15, and zeros elsewhere.
            foreach (var data in dbDataList.Where(x => x.SenderState != null).Select(x => x.SenderState).Distinct())
            {
                if (data != null)
                {
                    AmountData amountData = new AmountData
                    {
                        stateCode = data,
                        value1 = Math.Round(dbDataList.Where(x => x.SenderState == data && x.ReceiverState == "ACT").Sum(x => x.Amount), 2),
                        value2 = Math.Round(dbDataList.Where(x => x.SenderState == data && x.ReceiverState == "NSW").Sum(x => x.Amount), 2),
                        value3 = Math.Round(dbDataList.Where(x => x.SenderState == data && x.ReceiverState == "NT").Sum(x => x.Amount), 2),
                        value4 = Math.Round(dbDataList.Where(x => x.SenderState == data && x.ReceiverState == "QLD").Sum(x => x.Amount), 2),
                        value5 = Math.Round(dbDataList.Where(x => x.SenderState == data && x.ReceiverState == "SA").Sum(x => x.Amount), 2),
                        value6 = Math.Round(dbDataList.Where(x => x.SenderState == data && x.ReceiverState == "TAS").Sum(x => x.Amount), 2),
                        value7 = Math.Round(dbDataList.Where(x => x.SenderState == data && x.ReceiverState == "VIC").Sum(x => x.Amount), 2),
                        value8 = Math.Round(dbDataList.Where(x => x.SenderState == data && x.ReceiverState == "WA").Sum(x => x.Amount), 2)
                    };

                    dataList.Add(amountData);
                }
            }
            // The Total row sums the already rounded per-state values, so it adds up the displayed
            // figures rather than the raw amounts. It is appended last, and with no input rows it
            // is the only entry, with every value zero.
            AmountData totalData = new AmountData
            {
                stateCode = "Total",
                value1 = dataList.Sum(x => x.value1),
                value2 = dataList.Sum(x => x.value2),
                value3 = dataList.Sum(x => x.value3),
                value4 = dataList.Sum(x => x.value4),
                value5 = dataList.Sum(x => x.value5),
                value6 = dataList.Sum(x => x.value6),
                value7 = dataList.Sum(x => x.value7),
                value8 = dataList.Sum(x => x.value8)
            };
            dataList.Add(totalData);
            return dataList;
        }

        /// <summary>
        /// The scalar totals, the averages and the service-type count chart do not depend on
        /// direction, so they match the sender version for the same inputs. Only the state charts
        /// and the amount table switch to receiver grouping. Their results are stored in the
        /// sender-named fields of the same result type.
        /// </summary>
        public FinancialSenderStateDashboardData GetFinancialReceiverStateDashboardData(string custCode, string dateRange)
        {
            dateRange = dateRange.Replace("$", "/");
            var dbDataList = GetDashboardRepository().GetFinancialDashboardData(dateRange, custCode, null, null);

            var dashboardDataList = new FinancialSenderStateDashboardData
            {
                totalSendingStateSpend = GetTotalReceiverStateSpend(dbDataList).ToString(),
                totalSendingStateAmount = GetTotalReceiverStateAmount(dbDataList).ToString(),
                consignmentCount = GetConsignmentCount(dbDataList).ToString(),
                totalSenderAmount = GetTotalReceiverAmount(dbDataList),
                totalConsignment = dbDataList.Count == 0 ? "0" : dbDataList.Count.ToString(),
                chargeableWeightTotal = dbDataList.Count == 0 ? "0" : Math.Round(dbDataList.Sum(x => x.ChargeableWeight), 2).ToString(),
                chargeableWeightAvg = dbDataList.Count == 0 ? "0" : Math.Round(dbDataList.Average(x => x.ChargeableWeight), 2).ToString(),
                deadWeightTotal = dbDataList.Count == 0 ? "0" : Math.Round(dbDataList.Sum(x => x.Deadweight), 2).ToString(),
                deadWeightAvg = dbDataList.Count == 0 ? "0" : Math.Round(dbDataList.Average(x => x.Deadweight), 2).ToString(),
                cubedTotal = dbDataList.Count == 0 ? "0" : Math.Round(dbDataList.Sum(x => x.Cubed), 2).ToString(),
                cubedAvg = dbDataList.Count == 0 ? "0" : Math.Round(dbDataList.Average(x => x.Cubed), 2).ToString(),
                itemsTotal = dbDataList.Count == 0 ? "0" : Math.Round(dbDataList.Sum(x => x.Items), 2).ToString(),
                itemsAvg = dbDataList.Count == 0 ? "0" : Math.Round(dbDataList.Average(x => x.Items), 2).ToString(),
                fuelLevyTotal = dbDataList.Count == 0 ? "0" : Math.Round(dbDataList.Sum(x => x.FuelLevy), 2).ToString(),
                fuelLevyAvg = dbDataList.Count == 0 ? "0" : Math.Round(dbDataList.Average(x => x.FuelLevy), 2).ToString(),
            };
            return dashboardDataList;
        }
        //total receiving state spend series, labels
        public JObject GetTotalReceiverStateSpend(List<FinancialDBData> dbDataList)
        {
            List<string> xAxis = new List<string>();
            List<double> yAxis = new List<double>();

            // States are taken from ReceiverState, and the summing, the positive-only filter and
            // the nested column-chart shape are the same as in GetTotalSendingStateSpend.
            foreach (var data in dbDataList.Where(x => x.ReceiverState != null).Select(x => x.ReceiverState).Distinct())
            {
                double amount = Math.Round(dbDataList.Where(x => x.ReceiverState == data).Sum(x => x.Amount), 2);

                if (amount > 0)
                {
                    xAxis.Add(data);
                    yAxis.Add(amount);
                }
            }

            var sd = new JObject(
                new JProperty("name", "Spend"),
                new JProperty("type", "column"),
                new JProperty("data", yAxis)
            );
            var da = new JArray();
            da.Add(sd);
            var s = new JObject(
                new JProperty("data", da)
            );

            var totalSenderSpend = new JObject(
                            new JProperty("labels", xAxis),
                            new JProperty("series", s)
                    );
            return totalSenderSpend;
        }


    }
}
