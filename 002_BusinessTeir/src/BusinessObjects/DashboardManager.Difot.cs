/*
 * Builds the data behind the delivery-timeliness (DIFOT) and delivery-exception dashboards and
 * their CSV exports, reading rows from the dashboard repository. Each method that takes a date
 * range first turns every "$" in it into "/", then fetches one list of rows and hands that same
 * list to the chart builders. Each chart builder returns a JObject of labels and series, which the
 * caller stores on a UI model as a string. A row counts as late when its DeliveredDays is below
 * zero, and the national dashboards only count the eight fixed codes NSW, QLD, VIC, SA, WA, NT,
 * TAS and ACT. In every chart the labels list and each series data list line up by position, and
 * both CSV exports pass each cell through CsvCell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EntityModel.UiModels;
using Newtonsoft.Json.Linq;

namespace BusinessTeir.BusinessObjects
{
    public partial class DashboardManager : RootManager
    {
        /// <summary>
        /// Produces a chart JObject with one label per repository row (its BusName) and that row's
        /// Qty as the matching series value. "uniqueVisitors" is the sum of every Qty, so for rows
        /// with Qty 3 and 5 the series is [3, 5] and the total is 8.
        /// </summary>
        public JObject GetCustomerPaymentTerms(string custCode)
        {
            // Labels and chartData are filled in the same loop, so a label and its value share a
            // position.
            List<string> labels = new List<string> { };
            List<double> chartData = new List<double> { };
            var customerPaymentTermsData = this.GetDashboardRepository().GetCustomerDashboardDataForIssueType(custCode);
            foreach (var data in customerPaymentTermsData)
            {
                labels.Add(data.BusName);
                chartData.Add(data.Qty);
            }
            JObject jsonData = new JObject(
            new JProperty("uniqueVisitors", customerPaymentTermsData.Sum(x => x.Qty)),
            new JProperty("series", chartData),
            new JProperty("labels", labels)
            );
            return jsonData;
        }

        public DifotDashboardData GetDifotDashboardData(string custCode, string dateRange)
        {
            var difotDashboardData = new DifotDashboardData();
            // A null dateRange throws here, before the repository is called.
            dateRange = dateRange.Replace("$", "/");
            // The null state code fetches rows for every receiver state. The per-state counts
            // below then pick out the eight listed codes.
            var difotDBData = this.GetDashboardRepository().GetDifotDashboardData(dateRange, custCode, null);
            // Each state repeats the same three steps: count all its rows, count the late ones,
            // and take the late share as a whole percent. Math.Round on a decimal rounds a half to
            // the even neighbour, so 1 late out of 8 (12.5) gives 12, not 13.
            int totalNSW = difotDBData.Where(x => x.RecState == "NSW").Count();
            int lateNSW = difotDBData.Where(x => x.RecState == "NSW" && x.DeliveredDays < 0).Count();
            // The zero check stops a division by zero for a state with no rows, which then reports
            // 0 percent late.
            decimal latenswPercentage = totalNSW == 0 ? 0 : Math.Round(Convert.ToDecimal(lateNSW) / Convert.ToDecimal(totalNSW) * 100, 0);

            int totalQLD = difotDBData.Where(x => x.RecState == "QLD").Count();
            int lateQLD = difotDBData.Where(x => x.RecState == "QLD" && x.DeliveredDays < 0).Count();
            decimal lateQLDPercentage = totalQLD == 0 ? 0 : Math.Round(Convert.ToDecimal(lateQLD) / Convert.ToDecimal(totalQLD) * 100, 0);

            int totalVIC = difotDBData.Where(x => x.RecState == "VIC").Count();
            int lateVIC = difotDBData.Where(x => x.RecState == "VIC" && x.DeliveredDays < 0).Count();
            decimal lateVICPercentage = totalVIC == 0 ? 0 : Math.Round(Convert.ToDecimal(lateVIC) / Convert.ToDecimal(totalVIC) * 100, 0);

            int totalSA = difotDBData.Where(x => x.RecState == "SA").Count();
            int lateSA = difotDBData.Where(x => x.RecState == "SA" && x.DeliveredDays < 0).Count();
            decimal lateSAPercentage = totalSA == 0 ? 0 : Math.Round(Convert.ToDecimal(lateSA) / Convert.ToDecimal(totalSA) * 100, 0);

            int totalWA = difotDBData.Where(x => x.RecState == "WA").Count();
            int lateWA = difotDBData.Where(x => x.RecState == "WA" && x.DeliveredDays < 0).Count();
            decimal lateWAPercentage = totalWA == 0 ? 0 : Math.Round(Convert.ToDecimal(lateWA) / Convert.ToDecimal(totalWA) * 100, 0);

            int totalNT = difotDBData.Where(x => x.RecState == "NT").Count();
            int lateNT = difotDBData.Where(x => x.RecState == "NT" && x.DeliveredDays < 0).Count();
            decimal lateNTPercentage = totalNT == 0 ? 0 : Math.Round(Convert.ToDecimal(lateNT) / Convert.ToDecimal(totalNT) * 100, 0);

            int totalTAS = difotDBData.Where(x => x.RecState == "TAS").Count();
            int lateTAS = difotDBData.Where(x => x.RecState == "TAS" && x.DeliveredDays < 0).Count();
            decimal lateTASPercentage = totalTAS == 0 ? 0 : Math.Round(Convert.ToDecimal(lateTAS) / Convert.ToDecimal(totalTAS) * 100, 0);

            int totalACT = difotDBData.Where(x => x.RecState == "ACT").Count();
            int lateACT = difotDBData.Where(x => x.RecState == "ACT" && x.DeliveredDays < 0).Count();
            decimal lateACTPercentage = totalACT == 0 ? 0 : Math.Round(Convert.ToDecimal(lateACT) / Convert.ToDecimal(totalACT) * 100, 0);

            // Only the eight states are summed, so a row whose RecState is another value is in
            // difotDBData but never in the national figures.
            int totalConsignment = totalNSW + totalQLD + totalVIC + totalSA + totalWA + totalNT + totalTAS + totalACT;
            int totalLateConsignment = lateNSW + lateQLD + lateVIC + lateSA + lateWA + lateNT + lateTAS + lateACT;
            // The national percentage is worked out from the summed counts, not averaged from the
            // state percentages. For example, NSW with 1 late of 4 and VIC with 0 late of 6 give
            // 1/10, which is 10 percent.
            decimal totalPercentage = totalConsignment == 0 ? 0 : Math.Round(Convert.ToDecimal(totalLateConsignment) / Convert.ToDecimal(totalConsignment) * 100, 0);

            // In this model the total fields receive the late counts and the goal fields receive
            // all rows of the state. Each goal percentage is 100 minus the rounded late
            // percentage, so the two always add to 100, for example 12 and 88.
            difotDashboardData = new DifotDashboardData
            {
                totalNSW = lateNSW,
                goalNSW = totalNSW,
                lateNSWPercentage = Convert.ToSingle(latenswPercentage),
                goalNSWPercentage = Convert.ToSingle(100 - latenswPercentage),
                totalQLD = lateQLD,
                goalQLD = totalQLD,
                lateQLDPercentage = Convert.ToSingle(lateQLDPercentage),
                goalQLDPercentage = Convert.ToSingle(100 - lateQLDPercentage),
                totalVIC = lateVIC,
                goalVIC = totalVIC,
                lateVICPercentage = Convert.ToSingle(lateVICPercentage),
                goalVICPercentage = Convert.ToSingle(100 - lateVICPercentage),
                totalSA = lateSA,
                goalSA = totalSA,
                lateSAPercentage = Convert.ToSingle(lateSAPercentage),
                goalSAPercentage = Convert.ToSingle(100 - lateSAPercentage),
                totalWA = lateWA,
                goalWA = totalWA,
                lateWAPercentage = Convert.ToSingle(lateWAPercentage),
                goalWAPercentage = Convert.ToSingle(100 - lateWAPercentage),
                totalNT = lateNT,
                goalNT = totalNT,
                lateNTPercentage = Convert.ToSingle(lateNTPercentage),
                goalNTPercentage = Convert.ToSingle(100 - lateNTPercentage),
                totalTAS = lateTAS,
                goalTAS = totalTAS,
                lateTASPercentage = Convert.ToSingle(lateTASPercentage),
                goalTASPercentage = Convert.ToSingle(100 - lateTASPercentage),
                totalACT = lateACT,
                goalACT = totalACT,
                lateACTPercentage = Convert.ToSingle(lateACTPercentage),
                goalACTPercentage = Convert.ToSingle(100 - lateACTPercentage),
                totalNation = totalLateConsignment,
                goalNation = totalConsignment,
                lateNationPercentage = Convert.ToSingle(totalPercentage),
                goalNationPercentage = Convert.ToSingle(100 - totalPercentage),
                totalConsignment = totalConsignment,
                receiverStateLate = this.GetReceiverStateLate(difotDBData).ToString()

            };
            return difotDashboardData;
        }

        /// <summary>
        /// Builds a two-series column chart (On Time and Late) with one column per listed state
        /// that has rows, plus a NATIONAL column at the end. The result has the shape {labels,
        /// series: {data: [onTime, late]}}, which the other chart builders in this class also use.
        /// </summary>
        public JObject GetReceiverStateLate(List<DifotDBData> difotDBData)
        {
            var stateList = new List<string>();
            stateList.Add("NSW");
            stateList.Add("QLD");
            stateList.Add("VIC");
            stateList.Add("SA");
            stateList.Add("WA");
            stateList.Add("NT");
            stateList.Add("TAS");
            // The order of this list fixes the left-to-right order of the columns.
            stateList.Add("ACT");

            var label = new List<string> { };
            var onTimeData = new List<int> { };
            var lateData = new List<int> { };
            int totalOntime = 0;
            int totalLate = 0;
            foreach (var data in stateList)
            {
                var totalState = difotDBData.Where(x => x.RecState == data).Count();
                // A state with no rows gets no label and no values, which keeps the three lists
                // the same length.
                if (totalState != 0)
                {
                    label.Add(data);
                    var lateTotalState = difotDBData.Where(x => x.RecState == data && x.DeliveredDays < 0).Count();
                    onTimeData.Add(totalState - lateTotalState);
                    lateData.Add(lateTotalState);
                    // totalOntime adds up all rows of the state, not only the on-time ones. The
                    // NATIONAL on-time value on the next lines subtracts the late total from it.
                    // For example, NSW with 5 rows (1 late) and QLD with 3 rows (2 late) give
                    // NATIONAL 8 - 3 = 5 on time and 3 late.
                    totalOntime += totalState;
                    totalLate += lateTotalState;
                }
            }
            // NATIONAL is always added, so with no rows at all the chart still has one column,
            // with values 0 and 0.
            label.Add("NATIONAL");
            onTimeData.Add(totalOntime - totalLate);
            lateData.Add(totalLate);
            JObject onTimeDataObject = new JObject(
            new JProperty("name", "On Time"),
            new JProperty("type", "column"),
            new JProperty("data", onTimeData)

        );
            JObject lateDataObject = new JObject(
            new JProperty("name", "Late"),
            new JProperty("type", "column"),
            new JProperty("data", lateData)

        );
            JArray dataArray = new JArray();
            dataArray.Add(onTimeDataObject);
            dataArray.Add(lateDataObject);

            JObject dataObject = new JObject(
                new JProperty("data", dataArray)
            );
            JObject jsonData = new JObject(
            new JProperty("labels", label),
            new JProperty("series", dataObject)
            );
            return jsonData;
        }
        /// <summary>
        /// Fills the single-state dashboard from one repository call filtered by stateCode. All of
        /// its charts are built from that same list.
        /// </summary>
        public DifotStateWiseDashboardData GetDifotStateWiseDashboardData(string custCode, string dateRange, string stateCode)
        {
            var difotDashboardData = new DifotStateWiseDashboardData();
            dateRange = dateRange.Replace("$", "/");
            var difotDBData = this.GetDashboardRepository().GetDifotDashboardData(dateRange, custCode, stateCode);

            // These counts cover every row the repository returns, with no check on RecState here.
            int totalConsignment = difotDBData.Count;
            int totalLateConsignment = difotDBData.Where(x => x.DeliveredDays < 0).Count();
            difotDashboardData.receiverStateDifot = this.GetReceiverStateDifot(stateCode, totalConsignment, totalLateConsignment).ToString();
            difotDashboardData.receiverZoneDifot = this.GetReceiverZoneDifot(difotDBData).ToString();
            difotDashboardData.totalshipment = this.GetTotalShipment(difotDBData).ToString();
            difotDashboardData.totalshipmentVsLatePerZone = this.GetTotalshipmentVsLatePerZone(difotDBData).ToString();

            difotDashboardData.totalConsignment = totalConsignment.ToString();
            difotDashboardData.totalshipmentZone = this.GetTotalShipmentZone(difotDBData).ToString();
            difotDashboardData.totalLateShipmentByCarrier = this.GetTotalLateShipmentByCarrier(difotDBData).ToString();

            return difotDashboardData;
        }
        /// <summary>
        /// One column pair per distinct TownCode, giving the on-time and late counts of that town's
        /// rows. A null town code becomes a null label. GetTotalshipmentVsLatePerZone writes "NULL"
        /// instead.
        /// </summary>
        public JObject GetReceiverZoneDifot(List<DifotDBData> difotDBData)
        {
            var label = new List<string> { };
            var onTimeData = new List<decimal> { };
            var lateData = new List<decimal> { };
            // The Where filters below compare by equality, so a null key still matches the rows
            // whose TownCode is null.
            foreach (var data in difotDBData.Select(x => x.TownCode).Distinct())
            {
                label.Add(data);
                var totalconsignment = difotDBData.Where(x => x.TownCode == data).Count();
                var lateConsignments = difotDBData.Where(x => x.TownCode == data && x.DeliveredDays < 0).Count();
                onTimeData.Add(totalconsignment - lateConsignments);
                lateData.Add(lateConsignments);
            }

            JObject onTimeDataObject = new JObject(
            new JProperty("name", "On Time"),
            new JProperty("type", "column"),
            new JProperty("data", onTimeData)

        );
            JObject lateDataObject = new JObject(
            new JProperty("name", "Late"),
            new JProperty("type", "column"),
            new JProperty("data", lateData)

        );
            JArray dataArray = new JArray();
            dataArray.Add(onTimeDataObject);
            dataArray.Add(lateDataObject);

            JObject dataObject = new JObject(
                new JProperty("data", dataArray)
            );
            JObject jsonData = new JObject(
            new JProperty("labels", label),
            new JProperty("series", dataObject)
            );
            return jsonData;
        }
        public JObject GetReceiverStateDifot(string stateCode, int totalConsignment, int totalLateConsignment)
        {
            // The chart has a single column labelled with stateCode. The "On Time" series receives
            // totalConsignment minus totalLateConsignment.
            var label = new List<string> { stateCode };
            // Late is a subset of the total, so this value is never negative. For example, 10 rows
            // with 3 late give [7] and [3].
            var onTimeData = new List<decimal> { totalConsignment - totalLateConsignment };
            var lateData = new List<decimal> { totalLateConsignment };
            JObject onTimeDataObject = new JObject(
            new JProperty("name", "On Time"),
            new JProperty("type", "column"),
            new JProperty("data", onTimeData)

        );
            JObject lateDataObject = new JObject(
            new JProperty("name", "Late"),
            new JProperty("type", "column"),
            new JProperty("data", lateData)

        );
            JArray dataArray = new JArray();
            dataArray.Add(onTimeDataObject);
            dataArray.Add(lateDataObject);

            JObject dataObject = new JObject(
                new JProperty("data", dataArray)
            );
            JObject jsonData = new JObject(
            new JProperty("labels", label),
            new JProperty("series", dataObject)
            );
            return jsonData;
        }

        /// <summary>
        /// Produces each carrier's share of the rows as a whole percent, with labels and
        /// percentages in the same order. "total" is the row count, written as a string.
        /// </summary>
        public JObject GetTotalShipment(List<EntityModel.UiModels.DifotDBData> difotDBData)
        {
            var label = new List<string> { };
            var series = new List<int> { };
            var totalPercentage = new List<int> { };

            var carriersList = difotDBData.Select(x => x.CarrierCode).Distinct();
            int totalShipments = 0;
            foreach (var data in carriersList)
            {
                // The code "NA" gets a fixed label instead of the code-and-name form.
                if (data == "NA")
                {
                    label.Add("NORTHWIND");
                }
                else
                {
                    var carrierName = data;
                    // The carrier name comes from the first row with this code, so the label reads
                    // like "CODE (Name)". If that row's name is null, the label ends in "()".
                    var records = difotDBData.Where(x => x.CarrierCode == data).FirstOrDefault();
                    if (records != null)
                    {
                        carrierName = string.Format("{0} ({1})", carrierName, records.CarrierName);

                    }

                    label.Add(carrierName);
                }
                var totalCarrier = difotDBData.Where(x => x.CarrierCode == data).Count();

                series.Add(totalCarrier);
                totalShipments += totalCarrier;
            }
            // Percentages are taken in a second pass because they need the finished total. The
            // loop body only runs when there is at least one row, so totalShipments is never zero
            // inside it.
            foreach (var total in series)
            {
                // Convert.ToInt32 rounds a decimal to the nearest whole number, and a half goes to
                // the even neighbour. The shares may not sum to 100: three carriers with one row
                // each give 33, 33 and 33.
                int depercentage = Convert.ToInt32(Convert.ToDecimal(total) / Convert.ToDecimal(totalShipments) * 100);
                totalPercentage.Add(depercentage);
            }

            JObject jsonData = new JObject(
                new JProperty("total", $"{totalShipments}"),
                new JProperty("series", totalPercentage),
                new JProperty("labels", label)
            );
            return jsonData;
        }


        /// <summary>
        /// Same counting as GetReceiverZoneDifot, but with int series and a null TownCode labelled
        /// "NULL".
        /// </summary>
        public JObject GetTotalshipmentVsLatePerZone(List<EntityModel.UiModels.DifotDBData> difotDBData)
        {
            var label = new List<string> { };
            var onTimeData = new List<int> { };
            var lateData = new List<int> { };
            foreach (var data in difotDBData.Select(x => x.TownCode).Distinct())
            {
                // Only the label is replaced; the filters below still use the null key, so the
                // rows with no town code are counted under "NULL".
                label.Add(data == null ? "NULL" : data);
                var totalconsignment = difotDBData.Where(x => x.TownCode == data).Count();
                var lateConsignments = difotDBData.Where(x => x.TownCode == data && x.DeliveredDays < 0).Count();
                onTimeData.Add(totalconsignment - lateConsignments);
                lateData.Add(lateConsignments);
            }

            JObject onTimeDataObject = new JObject(
            new JProperty("name", "On Time"),
            new JProperty("type", "column"),
            new JProperty("data", onTimeData)

        );
            JObject lateDataObject = new JObject(
            new JProperty("name", "Late"),
            new JProperty("type", "column"),
            new JProperty("data", lateData)
        );
            JArray dataArray = new JArray();
            dataArray.Add(onTimeDataObject);
            dataArray.Add(lateDataObject);

            JObject dataObject = new JObject(
                new JProperty("data", dataArray)
            );
            JObject jsonData = new JObject(
            new JProperty("labels", label),
            new JProperty("series", dataObject)
            );
            return jsonData;

        }

        /// <summary>
        /// Counts the rows per distinct TownCode, with a null code labelled "NULL". This chart has
        /// only a single series and no total.
        /// </summary>
        public JObject GetTotalShipmentZone(List<EntityModel.UiModels.DifotDBData> difotDBData)
        {
            var label = new List<string> { };
            var series = new List<int> { };
            foreach (var data in difotDBData.Select(x => x.TownCode).Distinct())
            {
                label.Add(data == null ? "NULL" : data);
                var totalshipments = difotDBData.Where(x => x.TownCode == data).Count();
                series.Add(totalshipments);
            }

            JObject jsonData = new JObject(
                 new JProperty("series", series),
                 new JProperty("labels", label)
             );
            return jsonData;

        }

        /// <summary>
        /// Each carrier's share of the late shipments (DeliveredDays below zero), in the shape of
        /// GetTotalShipment.
        /// </summary>
        public JObject GetTotalLateShipmentByCarrier(List<EntityModel.UiModels.DifotDBData> difotDBData)
        {
            // The percentages are shares of the late rows only. For example, 4 late rows, 3 of
            // them from one carrier, give that carrier 75 even if it carried most of the on-time
            // rows too.
            return GetTotalShipment(difotDBData.Where(x => x.DeliveredDays < 0).ToList());
        }

        /// <summary>
        /// Counts the consignments with a delay action (exceptions) per receiver state for the
        /// range, and charts them per state by delay reason.
        /// </summary>
        public ExceptionDashboardData GetExceptionDashboardData(string custCode, string dateRange)
        {
            // The same "$" to "/" conversion as for the DIFOT dashboard.
            dateRange = dateRange.Replace("$", "/");
            // The null state code asks for exceptions in every receiver state.
            var exceptionDBData = this.GetDashboardRepository().GetExceptionDashboardData(dateRange, custCode, null);

            var stateList = new List<string> { "NSW", "QLD", "VIC", "SA", "WA", "NT", "TAS", "ACT" };
            var label = new List<string> { };
            foreach (var state in stateList)
            {
                // A state with no exceptions gets no column.
                if (exceptionDBData.Any(x => x.RecState == state))
                {
                    label.Add(state);
                }
            }
            // NATIONAL is always the last column, even when no state has rows.
            label.Add("NATIONAL");

            // One column series per delay reason, each holding that reason's count per state and,
            // last, across the listed states.
            JArray dataArray = new JArray();
            // The series key is the delay description, or the delay code when the description is
            // null. Rows outside the eight states are left out, so they add no series.
            foreach (var reason in exceptionDBData.Where(x => stateList.Contains(x.RecState)).Select(x => x.DelayDescription ?? x.DelayCode).Distinct())
            {
                var reasonData = new List<int> { };
                // Looping over the finished labels keeps each series the same length as the
                // labels. A reason with no rows in a shown state gives 0 at that position.
                foreach (var state in label)
                {
                    // The NATIONAL value is the reason's count over all eight states. For example,
                    // 2 in NSW and 1 in VIC give [2, 1, 3].
                    reasonData.Add(exceptionDBData.Where(x => (x.DelayDescription ?? x.DelayCode) == reason && (state == "NATIONAL" ? stateList.Contains(x.RecState) : x.RecState == state)).Count());
                }
                dataArray.Add(new JObject(
                    new JProperty("name", reason),
                    new JProperty("type", "column"),
                    new JProperty("data", reasonData)
                ));
            }
            JObject jsonData = new JObject(
                new JProperty("labels", label),
                new JProperty("series", new JObject(new JProperty("data", dataArray)))
            );

            // totalConsignment is the count of every row returned, whatever its RecState, so it
            // matches the rows of GetExceptionDataExportCSV.
            return new ExceptionDashboardData
            {
                totalNSW = exceptionDBData.Where(x => x.RecState == "NSW").Count(),
                totalQLD = exceptionDBData.Where(x => x.RecState == "QLD").Count(),
                totalVIC = exceptionDBData.Where(x => x.RecState == "VIC").Count(),
                totalSA = exceptionDBData.Where(x => x.RecState == "SA").Count(),
                totalWA = exceptionDBData.Where(x => x.RecState == "WA").Count(),
                totalNT = exceptionDBData.Where(x => x.RecState == "NT").Count(),
                totalTAS = exceptionDBData.Where(x => x.RecState == "TAS").Count(),
                totalACT = exceptionDBData.Where(x => x.RecState == "ACT").Count(),
                totalConsignment = exceptionDBData.Count,
                receiverStateLate = jsonData.ToString()
            };
        }

        /// <summary>
        /// Carrier charts for one receiver state: every shipment's carrier share and the late
        /// shipments' carrier share.
        /// </summary>
        public OnForwardingDashboardData GetOnForwardingDashboardData(string custCode, string dateRange, string stateCode)
        {
            dateRange = dateRange.Replace("$", "/");
            // The repository fills the carrier of each row only when a state code is given.
            var difotDBData = this.GetDashboardRepository().GetDifotDashboardData(dateRange, custCode, stateCode);

            // Both charts come from the same rows, so each carrier's late share is measured
            // against the same late total as in GetTotalLateShipmentByCarrier.
            return new OnForwardingDashboardData
            {
                totalShipmentByCarrier = this.GetTotalShipment(difotDBData).ToString(),
                lateShipmentByCarrier = this.GetTotalLateShipmentByCarrier(difotDBData).ToString()
            };
        }

        /// <summary>
        /// One CSV line per exception row that GetExceptionDashboardData counts, narrowed to
        /// recState when one is given.
        /// </summary>
        public string GetExceptionDataExportCSV(string custCode, string dateRange, string recState)
        {
            dateRange = dateRange.Replace("$", "/");
            // recState is passed straight to the repository, and any filtering by it is done
            // there.
            var exceptionDBData = this.GetDashboardRepository().GetExceptionDashboardData(dateRange, custCode, recState);

            var stringBuilder = new System.Text.StringBuilder();
            // The header's six names must stay in the same order as the cells built for each row
            // below.
            stringBuilder.AppendLine(string.Join(",", new List<string> { "Ref No", "Doc No", "Customer Code", "Receiver State", "Delay Code", "Delay Description" }));
            foreach (var row in exceptionDBData)
            {
                // A null field gives an empty cell through CsvCell.
                var td = new List<string> { row.RefNo, row.DocNo.ToString(), row.CustCode, row.RecState, row.DelayCode, row.DelayDescription };
                stringBuilder.AppendLine(string.Join(",", td.Select(CsvCell)));
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// One CSV line per consignment that the DIFOT dashboard counts: with no recState the rows
        /// of the eight states, as GetDifotDashboardData counts them; with a recState every row of
        /// that state, as GetDifotStateWiseDashboardData counts them.
        /// </summary>
        public string GetDifotDataExportCSV(string custCode, string dateRange, string recState)
        {
            dateRange = dateRange.Replace("$", "/");
            var difotDBData = this.GetDashboardRepository().GetDifotDashboardData(dateRange, custCode, recState);
            // Without a state, only the eight listed states are kept. This matches the rows that
            // GetDifotDashboardData counts, while the repository call itself still asks for every
            // state.
            if (string.IsNullOrEmpty(recState))
            {
                var stateList = new List<string> { "NSW", "QLD", "VIC", "SA", "WA", "NT", "TAS", "ACT" };
                difotDBData = difotDBData.Where(x => stateList.Contains(x.RecState)).ToList();
            }

            var stringBuilder = new System.Text.StringBuilder();
            // The 23 header names line up one to one with the 23 cells built for each row, so a
            // new column must be added in the same position in both lists.
            stringBuilder.AppendLine(string.Join(",", new List<string> { "Ref No", "Status", "Add Date", "Customer Code", "Customer Name", "Job Type", "Service",
                "Sender Name", "Sender Postcode", "Sender State", "Receiver Name", "Receiver Postcode", "Receiver State", "Zone", "Description",
                "Pickup Date", "Delivery Date", "Est. Delivery Days", "Est. Delivery Date", "POD Date", "Carrier Code", "Carrier Name", "DIFOT" }));
            foreach (var row in difotDBData)
            {
                // Dates go through CsvDate, and an estimated day count with no value becomes null
                // and then an empty cell.
                var td = new List<string> { row.RefNo, row.DocStatus, CsvDate(row.AddDate), row.CustCode, row.BusName, row.JobType, row.Service,
                    row.SendName, row.SendPostCode, row.SendState, row.RecName, row.RecPostCode, row.RecState, row.TownCode, row.Description,
                    CsvDate(row.PuDate), CsvDate(row.DelDate), row.DeliveryEstDays?.ToString(), CsvDate(row.DeliveryEstDate), CsvDate(row.Eventdate),
                    row.CarrierCode, row.CarrierName,
                    // Late means DeliveredDays below zero, as on the dashboard.
                    row.DeliveredDays < 0 ? "Late" : "On Time" };
                stringBuilder.AppendLine(string.Join(",", td.Select(CsvCell)));
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Writes a date for the CSV exports as dd/MM/yyyy, the form the date ranges come in; no
        /// date gives an empty cell.
        /// </summary>
        private static string CsvDate(NodaTime.LocalDate? date)
        {
            // In a .NET format string "/" is replaced by the culture's date separator, so the
            // invariant culture keeps a literal "/" on every server.
            return date.HasValue ? date.Value.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) : "";
        }

        /// <summary>
        /// Cells are joined with plain commas as in CustomerRelationshipReportExcel; a cell holding
        /// a comma, a quote or a line break is quoted, with its quotes doubled, so names such as
        /// "Smith, J" keep the columns in line.
        /// </summary>
        private static string CsvCell(string value)
        {
            // A missing value writes an empty cell instead of throwing on the checks below.
            if (value == null)
            {
                return "";
            }
            // A value with none of the four characters is written as it is. Otherwise it is
            // wrapped in quotes with each inner quote doubled, so the text 5" pipe is written as
            // "5"" pipe".
            return value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }


    }
}
