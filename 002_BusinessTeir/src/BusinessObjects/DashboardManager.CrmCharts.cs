/*
 * Builds JSON chart payloads for a dashboard from rows of CustomerMonthlyConsignment returned by
 * GetDashboardRepository(). Each method turns the rows' Qty values into a list of labels and one
 * or more data series, then wraps them in JObject instances for the caller to serialise. The
 * consignment chart lists months from July to June, and it also stores its grand total in
 * consignmentCount, which stays set on this manager after the call. The payment chart pairs actual
 * monthly amounts, as columns, with agreed amounts, as a line. The methods are independent and
 * need no particular call order.
 */
using Newtonsoft.Json.Linq;
using static System.Net.Mime.MediaTypeNames;

namespace BusinessTeir.BusinessObjects
{
    public partial class DashboardManager : RootManager
    {
        /// <summary>
        /// Returns { labels, series: { "this-week": [ { name "Count", type "column", data } ] } },
        /// where data[i] belongs to labels[i]. A month with no row gives 0. If several rows share a
        /// month, only the first one's Qty is used. Example: rows (Month 7, Qty 5) and (Month 1,
        /// Qty 3) give data [5,0,0,0,0,0,3,0,0,0,0,0] and consignmentCount 8.
        /// </summary>
        public JObject GetDashboardDataForConsignments(string userID, bool isVerticalManager, bool isAccountManager)
        {
            JArray figureArray = new JArray();

            // This label order must match the order of the data.Add calls below: July (month 7)
            // goes to index 0 and June (month 6) to index 11.
            List<string> labels = new List<string>() { "JUL", "AUG", "SEP", "OCT", "NOV", "DEC", "JAN", "FEB", "MAR", "APR", "MAY", "JUN" };
            List<double> data = new List<double>();
            List<EntityModel.UiModels.CustomerMonthlyConsignment> customerMonthlyConsignment = GetDashboardRepository().GetCustomerDashboardDataForConsignment(userID, isVerticalManager, isAccountManager);

            // Each line searches the list twice, once for the null check and once for Qty; the
            // ternary puts 0 in place of a missing month.
            data.Add(customerMonthlyConsignment.Where(x => x.Month == 7).FirstOrDefault() == null ? 0: customerMonthlyConsignment.Where(x => x.Month == 7).FirstOrDefault().Qty);
            data.Add(customerMonthlyConsignment.Where(x => x.Month == 8).FirstOrDefault() == null ? 0: customerMonthlyConsignment.Where(x => x.Month == 8).FirstOrDefault().Qty);
            data.Add(customerMonthlyConsignment.Where(x => x.Month == 9).FirstOrDefault() == null ? 0: customerMonthlyConsignment.Where(x => x.Month == 9).FirstOrDefault().Qty);
            data.Add(customerMonthlyConsignment.Where(x => x.Month == 10).FirstOrDefault() == null ? 0: customerMonthlyConsignment.Where(x => x.Month == 10).FirstOrDefault().Qty);
            data.Add(customerMonthlyConsignment.Where(x => x.Month == 11).FirstOrDefault() == null ? 0: customerMonthlyConsignment.Where(x => x.Month == 11).FirstOrDefault().Qty);
            data.Add(customerMonthlyConsignment.Where(x => x.Month == 12).FirstOrDefault() == null ? 0: customerMonthlyConsignment.Where(x => x.Month == 12).FirstOrDefault().Qty);
            data.Add(customerMonthlyConsignment.Where(x => x.Month == 1).FirstOrDefault() == null ? 0: customerMonthlyConsignment.Where(x => x.Month == 1).FirstOrDefault().Qty);
            data.Add(customerMonthlyConsignment.Where(x => x.Month == 2).FirstOrDefault() == null ? 0: customerMonthlyConsignment.Where(x => x.Month == 2).FirstOrDefault().Qty);
            data.Add(customerMonthlyConsignment.Where(x => x.Month == 3).FirstOrDefault() == null ? 0: customerMonthlyConsignment.Where(x => x.Month == 3).FirstOrDefault().Qty);
            data.Add(customerMonthlyConsignment.Where(x => x.Month == 4).FirstOrDefault() == null ? 0: customerMonthlyConsignment.Where(x => x.Month == 4).FirstOrDefault().Qty);
            data.Add(customerMonthlyConsignment.Where(x => x.Month == 5).FirstOrDefault() == null ? 0: customerMonthlyConsignment.Where(x => x.Month == 5).FirstOrDefault().Qty);
            data.Add(customerMonthlyConsignment.Where(x => x.Month == 6).FirstOrDefault() == null ? 0: customerMonthlyConsignment.Where(x => x.Month == 6).FirstOrDefault().Qty);

            // The total covers only the twelve values placed in data, so any extra rows for the
            // same month are not counted. Each call overwrites the previous total.
            consignmentCount = data.Sum(x => x);

            JObject countJSON = new JObject(
              new JProperty("name", "Count"),
              new JProperty("type", "column"),
              new JProperty("data", data)
            );

            figureArray.Add(countJSON);

            // The single series array sits under the key "this-week" rather than directly under
            // "series".
            JObject figureJSON = new JObject(
              new JProperty("this-week", figureArray)
            );

            return new JObject(
                new JProperty("labels", labels),
                new JProperty("series", figureJSON)
            );

        }

        /// <summary>
        /// Produces one label/value pair per returned row, in the repository's order: the label is
        /// BusName and the value is Qty. Rows are not grouped or filled in, so an empty result
        /// gives empty arrays and a total of 0.
        /// </summary>
        public JObject GetDashboardDataForNewVsReturning(string userID, bool isVerticalManager, bool isAccountManager)
        {
            List<string> labels = new List<string>();
            List<double> series = new List<double>();

            List<EntityModel.UiModels.CustomerMonthlyConsignment> globalVisitors = GetDashboardRepository().GetGlobalCustomerDashboardDataForIssueType(userID,isVerticalManager,isAccountManager);
            foreach (EntityModel.UiModels.CustomerMonthlyConsignment visit in globalVisitors)
            {
                labels.Add(visit.BusName);
                series.Add(visit.Qty);
            }

            // uniqueVisitors is the sum of Qty over every row. It equals the sum of the series
            // array because each row was added to that array exactly once.
            return new JObject(
                new JProperty("uniqueVisitors", globalVisitors.Sum(x => x.Qty)),
                new JProperty("series", series),
                new JProperty("labels", labels)
            );


        }
        /// <summary>
        /// Runs two queries for custCode and returns { labels, series: [Actual, Agreed] }. Actual
        /// is in calendar order, January at index 0, which differs from the July-first consignment
        /// chart. A missing month gives 0, and only the first row per month counts.
        /// </summary>
        public JObject GetCustomerPaymentPerformance(string custCode)
        {
            List<EntityModel.UiModels.CustomerMonthlyConsignment> actualTotalPaymentForCustomer = GetDashboardRepository().GetCutomerActualPaymentPerformance(custCode);
            List<EntityModel.UiModels.CustomerMonthlyConsignment> agreedPaymentForTheCustomer = GetDashboardRepository().GetCutomerAgreedPaymentPerformance(custCode);
            List<string> labels = new List<string>() { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
            List<double> graphDataActual = new List<double>();
            List<double> graphDataAgreed = new List<double>();
    
            graphDataActual.Add(actualTotalPaymentForCustomer.Where(x => x.Month == 1).FirstOrDefault() == null ? 0 : actualTotalPaymentForCustomer.Where(x => x.Month == 1).FirstOrDefault().Qty);
            graphDataActual.Add(actualTotalPaymentForCustomer.Where(x => x.Month == 2).FirstOrDefault() == null ? 0: actualTotalPaymentForCustomer.Where(x => x.Month == 2).FirstOrDefault().Qty);
            graphDataActual.Add(actualTotalPaymentForCustomer.Where(x => x.Month == 3).FirstOrDefault() == null ? 0: actualTotalPaymentForCustomer.Where(x => x.Month == 3).FirstOrDefault().Qty);
            graphDataActual.Add(actualTotalPaymentForCustomer.Where(x => x.Month == 4).FirstOrDefault() == null ? 0: actualTotalPaymentForCustomer.Where(x => x.Month == 4).FirstOrDefault().Qty);
            graphDataActual.Add(actualTotalPaymentForCustomer.Where(x => x.Month == 5).FirstOrDefault() == null ? 0: actualTotalPaymentForCustomer.Where(x => x.Month == 5).FirstOrDefault().Qty);
            graphDataActual.Add(actualTotalPaymentForCustomer.Where(x => x.Month == 6).FirstOrDefault() == null ? 0: actualTotalPaymentForCustomer.Where(x => x.Month == 6).FirstOrDefault().Qty);
            graphDataActual.Add(actualTotalPaymentForCustomer.Where(x => x.Month == 7).FirstOrDefault() == null ? 0: actualTotalPaymentForCustomer.Where(x => x.Month == 7).FirstOrDefault().Qty);
            graphDataActual.Add(actualTotalPaymentForCustomer.Where(x => x.Month == 8).FirstOrDefault() == null ? 0: actualTotalPaymentForCustomer.Where(x => x.Month == 8).FirstOrDefault().Qty);
            graphDataActual.Add(actualTotalPaymentForCustomer.Where(x => x.Month == 9).FirstOrDefault() == null ? 0: actualTotalPaymentForCustomer.Where(x => x.Month == 9).FirstOrDefault().Qty);
            graphDataActual.Add(actualTotalPaymentForCustomer.Where(x => x.Month == 10).FirstOrDefault() == null ? 0: actualTotalPaymentForCustomer.Where(x => x.Month == 10).FirstOrDefault().Qty);
            graphDataActual.Add(actualTotalPaymentForCustomer.Where(x => x.Month == 11).FirstOrDefault() == null ? 0: actualTotalPaymentForCustomer.Where(x => x.Month == 11).FirstOrDefault().Qty);
            graphDataActual.Add(actualTotalPaymentForCustomer.Where(x => x.Month == 12).FirstOrDefault() == null ? 0: actualTotalPaymentForCustomer.Where(x => x.Month == 12).FirstOrDefault().Qty);

            // Each agreed row adds its Qty twelve times, so one row draws a flat line across all
            // twelve labels. No rows leaves the Agreed data empty.
            foreach (EntityModel.UiModels.CustomerMonthlyConsignment payment in agreedPaymentForTheCustomer)
            {
                graphDataAgreed.Add(payment.Qty);
                graphDataAgreed.Add(payment.Qty);
                graphDataAgreed.Add(payment.Qty);
                graphDataAgreed.Add(payment.Qty);
                graphDataAgreed.Add(payment.Qty);
                graphDataAgreed.Add(payment.Qty);
                graphDataAgreed.Add(payment.Qty);
                graphDataAgreed.Add(payment.Qty);
                graphDataAgreed.Add(payment.Qty);
                graphDataAgreed.Add(payment.Qty);
                graphDataAgreed.Add(payment.Qty);
                graphDataAgreed.Add(payment.Qty);
            }

            // This column series is drawn against the twelve calendar-month labels.
            JObject bardata = new JObject(
                new JProperty("name", "Actual"),
                new JProperty("type", "column"),
                new JProperty("data", graphDataActual));

            JObject linedata = new JObject(
                new JProperty("name", "Agreed"),
                new JProperty("type", "line"),
                new JProperty("data", graphDataAgreed));

            // The order is fixed: Actual comes first and Agreed second.
            JArray series = new JArray();
            series.Add(bardata);
            series.Add(linedata);

            // Here series is a plain array, not nested under a key as in the consignment payload.
            return new JObject(
                new JProperty("labels", labels),
                new JProperty("series", series)
            );
        }
    }

   
}
