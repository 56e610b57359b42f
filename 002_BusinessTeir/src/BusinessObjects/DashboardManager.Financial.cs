/*
 * Builds the financial dashboard payload for one customer code and date range. One repository call
 * fetches a list of FinancialDBData rows, and the other methods here only read that list.
 * GetFinancialDashboardData passes it to three chart builders and two state-to-state shipment
 * matrices, then adds rounded totals and averages as strings. Each chart builder returns a JObject
 * whose labels and series lists stay in matching order, one entry per group.
 * GetTotalCustomerAmount also makes a second repository call to look up business names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using DAOTier;
using EntityModel.Models;
using EntityModel.UiModels;
using System.Transactions;
using NodaTime;
using Newtonsoft.Json.Linq;

namespace BusinessTeir.BusinessObjects
{
    public partial class DashboardManager : RootManager
    {
        /// <summary>
        /// The list fetched here is the single input for every figure in the result, so all parts
        /// describe the same rows. The list's Count is read directly, so the repository must return
        /// a list rather than null.
        /// </summary>
        public FinancialDashboardData GetFinancialDashboardData(string custCode, string dateRange)
        {
            
            // Every "$" in the incoming range becomes "/" before the range reaches the repository.
            dateRange = dateRange.Replace("$", "/");
            var dbData = GetDashboardRepository().GetFinancialDashboardData(dateRange, custCode, null, null);
            
            FinancialDashboardData dashboardData = new() { };
            dashboardData.totalCustomerAmount = GetTotalCustomerAmount(dbData).ToString();
            dashboardData.totalReceiverStateAmount = GetReceiverStateTotalAmount(dbData).ToString();
            dashboardData.totalSenderStateAmount = GetSenderStateTotalAmount(dbData).ToString();
            dashboardData.shipmentFromSenderToReceiver = GetShipmentFromSenderToReceiver(dbData);
            dashboardData.shipmentFromReceiverToSender = GetShipmentFromReceiverToSender(dbData);

            // The Count == 0 guard matters most for the Average lines, because LINQ Average throws
            // InvalidOperationException on an empty sequence. Applying it to the Sum lines too
            // makes every empty result the literal "0". Example: amounts 10.25 and 4.5 give
            // "14.75". ToString uses the current culture's number format.
            dashboardData.totalAmount = dbData.Count == 0 ? "0" : Math.Round(dbData.Sum(x => x.Amount), 2).ToString();
            dashboardData.totalConsignment = dbData.Count == 0 ? "0" : dbData.Count.ToString();

            dashboardData.chargeableWeightTotal = dbData.Count == 0 ? "0" : Math.Round(dbData.Sum(x => x.ChargeableWeight), 2).ToString();
            // The average is taken over all rows, then rounded to two places. For example,
            // chargeable weights 3 and 4 give "3.5".
            dashboardData.chargeableWeightAvg = dbData.Count == 0 ? "0" : Math.Round(dbData.Average(x => x.ChargeableWeight), 2).ToString();
            dashboardData.deadWeightTotal = dbData.Count == 0 ? "0" : Math.Round(dbData.Sum(x => x.Deadweight), 2).ToString();
            dashboardData.deadWeightAvg = dbData.Count == 0 ? "0" : Math.Round(dbData.Average(x => x.Deadweight), 2).ToString();
            dashboardData.cubedTotal = dbData.Count == 0 ? "0" : Math.Round(dbData.Sum(x => x.Cubed), 2).ToString();
            dashboardData.cubedAvg = dbData.Count == 0 ? "0" : Math.Round(dbData.Average(x => x.Cubed), 2).ToString();
            dashboardData.itemsTotal = dbData.Count == 0 ? "0" : Math.Round(dbData.Sum(x => x.Items), 2).ToString();
            dashboardData.itemsAvg = dbData.Count == 0 ? "0" : Math.Round(dbData.Average(x => x.Items), 2).ToString();
            dashboardData.fuelLevyTotal = dbData.Count == 0 ? "0" : Math.Round(dbData.Sum(x => x.FuelLevy), 2).ToString();
            dashboardData.fuelLevyAvg = dbData.Count == 0 ? "0" : Math.Round(dbData.Average(x => x.FuelLevy), 2).ToString();

            return dashboardData;
        }

        /// <summary>
        /// Builds a column chart of amount per customer. Labels hold business names and the series
        /// is nested as {data:[{name:"Amount", type:"column", data:[...]}]}. This nesting differs
        /// from the flat series the state charts use.
        /// </summary>
        public JObject GetTotalCustomerAmount(List<FinancialDBData> dbDataList)
        {
            List<string> labels = new() { };
            List<double> series = new() { };

            // The distinct codes set the chart's order, in first-seen order from the rows.
            var custCodeList = dbDataList.Select(x => x.CustCode).Distinct();

            // Every row's code is joined here, repeats included, with "','" between codes. This
            // string is the only lookup key passed to the repository.
            string custCodes = String.Join("','", dbDataList.Select(x => x.CustCode));
            List<Strcustr> strCustrList = GetStrCustrRepository().GetCustomerListByCustomerCodes(custCodes);

            foreach (string custCode in custCodeList)
            {
                // A code with no matching customer gets an empty label rather than being skipped,
                // so labels and series keep the same length and order.
                Strcustr strCust = strCustrList.Where(x => x.CustCode == custCode).FirstOrDefault();
                labels.Add(strCust == null ? "" : strCust.BusName);

                // Example: rows for one code with amounts 100.004 and 50 give 150 in the series.
                series.Add(Math.Round(dbDataList.Where(x => x.CustCode == custCode).Sum(x => x.Amount), 2));
            }

            var dataOne = new JObject(new JProperty("name", "Amount"),
                                    new JProperty("type", "column"),
                                    new JProperty("data", series)
                                    );
            var dataArray = new JArray();
            dataArray.Add(dataOne);

            var seriesObject = new JObject((new JProperty("data", dataArray)));

            var dashboardChart = new JObject(new JProperty("labels", labels),
                                             new JProperty("series", seriesObject)
                                            );

            return dashboardChart;
        }


        /// <summary>
        /// Builds a chart of total amount per receiver state with a flat series array. Rows with a
        /// null receiver state are left out.
        /// </summary>
        public JObject GetReceiverStateTotalAmount(List<FinancialDBData> dbDataList)
        {
            List<string> labels = new() { };
            List<double> series = new() { };

            var receiverStateList = dbDataList.Where(x => x.ReceiverState != null).Select(x => x.ReceiverState).Distinct();

            foreach (string receiverState in receiverStateList)
            {
                double totalAmount = Math.Round(dbDataList.Where(x => x.ReceiverState == receiverState).Sum(x => x.Amount), 2);
                // States whose rounded total is zero or negative are dropped from both lists
                // together, which keeps them aligned. Example: amounts 5 and -5 give 0, so the
                // state does not appear.
                if (totalAmount > 0)
                {
                    labels.Add(receiverState);
                    series.Add(totalAmount);
                }
            }

            var dashboardChart = new JObject(new JProperty("labels", labels),
                                             new JProperty("series", series)
                                            );

            return dashboardChart;
        }

        /// <summary>
        /// Mirrors GetReceiverStateTotalAmount, but groups by sender state. The same rules apply:
        /// null states are excluded, and totals of zero or less are dropped.
        /// </summary>
        public JObject GetSenderStateTotalAmount(List<FinancialDBData> dbDataList)
        {
            List<string> labels = new() { };
            List<double> series = new() { };

            var senderStateList = dbDataList.Where(x => x.SenderState != null).Select(x => x.SenderState).Distinct();

            foreach (string senderState in senderStateList)
            {
                double totalAmount = Math.Round(dbDataList.Where(x => x.SenderState == senderState).Sum(x => x.Amount), 2);
                if(totalAmount > 0)
                {
                    labels.Add(senderState);
                    series.Add(totalAmount);
                }
            }

            var dashboardChart = new JObject(new JProperty("labels", labels),
                                             new JProperty("series", series)
                                            );

            return dashboardChart;
        }

        /// <summary>
        /// Returns one row per sender state with shipment counts by receiver state. The columns
        /// value1 to value8 count receivers ACT, NSW, NT, QLD, SA, TAS, VIC and WA in that fixed
        /// order. Rows whose receiver is any other value, or null, add to no column.
        /// </summary>
        public List<ShipmentData> GetShipmentFromSenderToReceiver(List<FinancialDBData> dbDataList)
        {
            List<ShipmentData> shipmentDataList = new List<ShipmentData>() { };

            var senderStateList = dbDataList.Where(x => x.SenderState != null).Select(x => x.SenderState).Distinct();

            foreach (string senderState in senderStateList)
            {
                if(senderState != null)
                {
                    ShipmentData shipmentData = new ShipmentData();
                    shipmentData.stateCode = senderState;
                    // Example: three rows from VIC, two to NSW and one to WA, give the VIC row
                    // value2 = 2 and value8 = 1.
                    shipmentData.value1 = dbDataList.Where(x => x.SenderState == senderState && x.ReceiverState == "ACT").Count();
                    shipmentData.value2 = dbDataList.Where(x => x.SenderState == senderState && x.ReceiverState == "NSW").Count();
                    shipmentData.value3 = dbDataList.Where(x => x.SenderState == senderState && x.ReceiverState == "NT").Count();
                    shipmentData.value4 = dbDataList.Where(x => x.SenderState == senderState && x.ReceiverState == "QLD").Count();
                    shipmentData.value5 = dbDataList.Where(x => x.SenderState == senderState && x.ReceiverState == "SA").Count();
                    shipmentData.value6 = dbDataList.Where(x => x.SenderState == senderState && x.ReceiverState == "TAS").Count();
                    shipmentData.value7 = dbDataList.Where(x => x.SenderState == senderState && x.ReceiverState == "VIC").Count();
                    shipmentData.value8 = dbDataList.Where(x => x.SenderState == senderState && x.ReceiverState == "WA").Count();

                    shipmentDataList.Add(shipmentData);
                }
                
            }

            // A "Total" row holding column sums is always appended last. With no input rows, the
            // list holds only this row, with all counts zero.
            ShipmentData finalShipmentData = new ShipmentData();
            finalShipmentData.stateCode = "Total";
            finalShipmentData.value1 = shipmentDataList.Sum(x => x.value1);
            finalShipmentData.value2 = shipmentDataList.Sum(x => x.value2);
            finalShipmentData.value3 = shipmentDataList.Sum(x => x.value3);
            finalShipmentData.value4 = shipmentDataList.Sum(x => x.value4);
            finalShipmentData.value5 = shipmentDataList.Sum(x => x.value5);
            finalShipmentData.value6 = shipmentDataList.Sum(x => x.value6);
            finalShipmentData.value7 = shipmentDataList.Sum(x => x.value7);
            finalShipmentData.value8 = shipmentDataList.Sum(x => x.value8);

            shipmentDataList.Add(finalShipmentData);

            return shipmentDataList;
        }

        /// <summary>
        /// Returns one row per receiver state with counts by sender state. Here value1 to value4
        /// count senders NSW, QLD, VIC and WA, so the column meaning differs from
        /// GetShipmentFromSenderToReceiver. Senders outside these four are not counted.
        /// </summary>
        public List<ShipmentData> GetShipmentFromReceiverToSender(List<FinancialDBData> dbDataList)
        {
            List<ShipmentData> shipmentDataList = new List<ShipmentData>() { };

            var receiverStateList = dbDataList.Where(x => x.ReceiverState != null).Select(x => x.ReceiverState).Distinct();

            foreach (string receiverState in receiverStateList)
            {
                if(receiverState != null)
                {
                    ShipmentData shipmentData = new ShipmentData();
                    shipmentData.stateCode = receiverState;
                    shipmentData.value1 = dbDataList.Where(x => x.ReceiverState == receiverState && x.SenderState == "NSW").Count();
                    shipmentData.value2 = dbDataList.Where(x => x.ReceiverState == receiverState && x.SenderState == "QLD").Count();
                    shipmentData.value3 = dbDataList.Where(x => x.ReceiverState == receiverState && x.SenderState == "VIC").Count();
                    shipmentData.value4 = dbDataList.Where(x => x.ReceiverState == receiverState && x.SenderState == "WA").Count();
                    // Columns value5 to value8 are fixed at zero, so the Total row also shows zero
                    // in them.
                    shipmentData.value5 = 0;
                    shipmentData.value6 = 0;
                    shipmentData.value7 = 0;
                    shipmentData.value8 = 0;

                    shipmentDataList.Add(shipmentData);
                }
                
            }

            // As in the other matrix, a "Total" row summing each column is appended last, and it
            // is present even when the input is empty.
            ShipmentData finalShipmentData = new ShipmentData();
            finalShipmentData.stateCode = "Total";
            finalShipmentData.value1 = shipmentDataList.Sum(x => x.value1);
            finalShipmentData.value2 = shipmentDataList.Sum(x => x.value2);
            finalShipmentData.value3 = shipmentDataList.Sum(x => x.value3);
            finalShipmentData.value4 = shipmentDataList.Sum(x => x.value4);
            finalShipmentData.value5 = shipmentDataList.Sum(x => x.value5);
            finalShipmentData.value6 = shipmentDataList.Sum(x => x.value6);
            finalShipmentData.value7 = shipmentDataList.Sum(x => x.value7);
            finalShipmentData.value8 = shipmentDataList.Sum(x => x.value8);

            shipmentDataList.Add(finalShipmentData);

            return shipmentDataList;
        }
    }
}
