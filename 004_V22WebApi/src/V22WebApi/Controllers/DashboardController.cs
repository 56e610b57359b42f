/*
 * Exposes dashboard figures and CSV downloads as GET endpoints, each handing its route values
 * unchanged to the dashboard manager that the inherited _btx field returns. The data actions
 * return the manager's model object, which ASP.NET Core serializes into the response body. The
 * export actions take a string from the manager, encode it as UTF-8 bytes and send them as a
 * text/csv file named with the current local time. The class keeps no state of its own, so actions
 * may be called in any order.
 */
using Microsoft.AspNetCore.Mvc;
using System.Text;

namespace V22WebAPi.Controllers
{
    /// <summary>
    /// Every action route below is appended to this prefix, for example
    /// V22/Api/dashboard/GetCustomerDashboardData/{custCode}.
    /// </summary>
    [Route("V22/Api/dashboard/")]
    [ApiController]
    public class DashboardController : RootApiController
    {
        /// <summary>
        /// Takes no parameters, so the result does not vary by customer or period at this layer.
        /// </summary>
        [HttpGet("GetGlobalCRMDashboardData/")]
        public EntityModel.UiModels.DashboardData GetGlobalCRMDashboardData()
        {
            return _btx.GetDashboardManager().GetGlobalCRMDashboardData();
        }

        /// <summary>
        /// The {custCode} segment binds to the parameter of the same name, so renaming either one
        /// alone leaves the parameter null.
        /// </summary>
        [HttpGet("GetCustomerDashboardData/{custCode}")]
        public EntityModel.UiModels.CustomerDashboardData GetCustomerDashboardData(string custCode)
        {
            return _btx.GetDashboardManager().GetCustomerDashboardData(custCode);
        }

        /// <summary>
        /// Route segments bind in order by name: custoCode and dateRange reach the manager's
        /// GetDifotDashboardData as given.
        /// </summary>
        [HttpGet("GetPelvitiaDashboardData/{custoCode}/{dateRange}")]
        public EntityModel.UiModels.DifotDashboardData GetPelvitiaDashboardData(string custoCode, string dateRange)
        {
            return _btx.GetDashboardManager().GetDifotDashboardData(custoCode, dateRange);
        }


        /// <summary>
        /// Adds a third required segment, stateCode, which is passed along with the customer and
        /// date range.
        /// </summary>
        [HttpGet("GetPelvitiaStateWiseDashboardData/{custoCode}/{dateRange}/{stateCode}")]
        public EntityModel.UiModels.DifotStateWiseDashboardData GetPelvitiaStateWiseDashboardData(string custoCode, string dateRange, string stateCode)
        {
            return _btx.GetDashboardManager().GetDifotStateWiseDashboardData(custoCode, dateRange, stateCode);
        }

        [HttpGet("GetExceptionDashboardData/{custoCode}/{dateRange}")]
        public EntityModel.UiModels.ExceptionDashboardData GetExceptionDashboardData(string custoCode, string dateRange)
        {
            return _btx.GetDashboardManager().GetExceptionDashboardData(custoCode, dateRange);
        }

        /// <summary>
        /// Takes the same three segments as the state-wise action above, in the same order.
        /// </summary>
        [HttpGet("GetOnForwardingDashboardData/{custoCode}/{dateRange}/{stateCode}")]
        public EntityModel.UiModels.OnForwardingDashboardData GetOnForwardingDashboardData(string custoCode, string dateRange, string stateCode)
        {
            return _btx.GetDashboardManager().GetOnForwardingDashboardData(custoCode, dateRange, stateCode);
        }

        [HttpGet("GetFinancialDashboardData/{custoCode}/{dateRange}")]
        public EntityModel.UiModels.FinancialDashboardData GetFinancialDashboardData(string custoCode, string dateRange)
        {
            return _btx.GetDashboardManager().GetFinancialDashboardData(custoCode, dateRange);
        }

        [HttpGet("GetFinancialSenderStateDashboardData/{custoCode}/{dateRange}")]
        public EntityModel.UiModels.FinancialSenderStateDashboardData GetFinancialSenderStateDashboardData(string custoCode, string dateRange)
        {
            return _btx.GetDashboardManager().GetFinancialSenderStateDashboardData(custoCode, dateRange);
        }

        /// <summary>
        /// Returns the same model type as the sender-state action, filled by the manager's
        /// receiver-state method.
        /// </summary>
        [HttpGet("GetFinancialReceiverStateDashboardData/{custoCode}/{dateRange}")]
        public EntityModel.UiModels.FinancialSenderStateDashboardData GetFinancialReceiverStateDashboardData(string custoCode, string dateRange)
        {
            return _btx.GetDashboardManager().GetFinancialReceiverStateDashboardData(custoCode, dateRange);
        }

        /// <summary>
        /// The dateRange segment is forwarded as received and not parsed here.
        /// </summary>
        [HttpGet("GetFinancialSpendYearlyComparisionDashboardData/{custoCode}/{dateRange}")]
        public EntityModel.UiModels.FinancialYearlyChartDashboardData GetFinancialSpendYearlyComparisionDashboardData(string custoCode, string dateRange)
        {
            return _btx.GetDashboardManager().GetFinancialSpendYearlyComparisionDashboardData(custoCode, dateRange);
        }

        // Exporting

        [HttpGet]
        [Route("GetExceptionDataExportCSV/{custoCode}/{dateRange}/{RecState}")]
        public IActionResult GetExceptionDataExportCSV(string custoCode, string dateRange, string RecState)
        {
            // A route segment cannot be empty, so a client sends "0" here and the manager receives
            // an empty string in its place; any other value passes through unchanged.
            if (RecState == "0")
            {
                RecState = "";
            }
            DateTime CurrentDate = DateTime.Now;
            // With "yyyyMMddhhmmss" the hour is on a 12-hour clock, so 15:05:09 gives the time
            // part 030509.
            var fileName = CurrentDate.ToString("yyyyMMddhhmmss") + "_Exception_Report.csv";
            UTF8Encoding utf8 = new UTF8Encoding();
            // GetBytes returns only the encoded characters, without a byte-order mark, and throws
            // ArgumentNullException if the manager returns null.
            var csvStringData = utf8.GetBytes(_btx.GetDashboardManager().GetExceptionDataExportCSV(custoCode, dateRange, RecState));
            // The file name sets the Content-Disposition header, so browsers download the body
            // rather than display it.
            return File(csvStringData, "text/csv", fileName);
        }


        // Exporting

        [HttpGet]
        [Route("GetDifotDataExportCSV/{custoCode}/{dateRange}/{RecState}")]
        public IActionResult GetDifotDataExportCSV(string custoCode, string dateRange, string RecState)
        {
            // Applies the same "0" to empty-string mapping as the exception export before calling
            // the manager.
            if (RecState == "0")
            {
                RecState = "";
            }
            DateTime CurrentDate = DateTime.Now;
            var fileName = CurrentDate.ToString("yyyyMMddhhmmss") + "_Exception_Report.csv";
            UTF8Encoding utf8 = new UTF8Encoding();
            // Apart from the manager method called, this export runs the same steps as the
            // exception export above.
            var csvStringData = utf8.GetBytes(_btx.GetDashboardManager().GetDifotDataExportCSV(custoCode, dateRange, RecState));
            return File(csvStringData, "text/csv", fileName);
        }

        // Exporting

        [HttpGet]
        [Route("GetSpentYearlyExportCSV/{custCode}/{year}")]
        public IActionResult GetSpentYearlyExportCSV(string custCode, string year)
        {

            // Neither custCode nor year is changed here, so the exact "0" mapping used by the two
            // exports above does not apply.
            DateTime CurrentDate = DateTime.Now;
            var fileName = CurrentDate.ToString("yyyyMMddhhmmss") + "_Report.csv";
            UTF8Encoding utf8 = new UTF8Encoding();
            // year comes straight from the route as text and the manager's CSV string is encoded
            // without change.
            var csvStringData = utf8.GetBytes(_btx.GetDashboardManager().GetSpentYearlyExportCSV(custCode, year));
            return File(csvStringData, "text/csv", fileName);
        }

        // Exporting

        [HttpGet]
        [Route("GetFinancialReceiver_ReceiverSpendExportCSV/{custCode}/{dateRange}")]
        public IActionResult GetFinancialReceiver_ReceiverSpendExportCSV(string custCode, string dateRange)
        {

            // Same timestamped "_Report.csv" naming as the other financial exports, so two
            // downloads within one second get the same name.
            DateTime CurrentDate = DateTime.Now;
            var fileName = CurrentDate.ToString("yyyyMMddhhmmss") + "_Report.csv";
            UTF8Encoding utf8 = new UTF8Encoding();
            // custCode and dateRange pass to the manager unaltered, with no placeholder mapping.
            var csvStringData = utf8.GetBytes(_btx.GetDashboardManager().GetFinancialReceiver_ReceiverSpendExportCSV(custCode, dateRange));
            return File(csvStringData, "text/csv", fileName);
        }


        // Exporting

        [HttpGet]
        [Route("GetFinancialReceiver_ServiceTypeExportCSV/{custCode}/{dateRange}")]
        public IActionResult GetFinancialReceiver_ServiceTypeExportCSV(string custCode, string dateRange)
        {

            DateTime CurrentDate = DateTime.Now;
            var fileName = CurrentDate.ToString("yyyyMMddhhmmss") + "_Report.csv";
            UTF8Encoding utf8 = new UTF8Encoding();
            // Only the manager method differs from the neighbouring receiver exports.
            var csvStringData = utf8.GetBytes(_btx.GetDashboardManager().GetFinancialReceiver_ServiceTypeExportCSV(custCode, dateRange));
            return File(csvStringData, "text/csv", fileName);
        }
        // Exporting

        [HttpGet]
        [Route("GetFinancialReceiver_SenderWiseExportCSV/{custCode}/{dateRange}")]
        public IActionResult GetFinancialReceiver_SenderWiseExportCSV(string custCode, string dateRange)
        {

            DateTime CurrentDate = DateTime.Now;
            var fileName = CurrentDate.ToString("yyyyMMddhhmmss") + "_Report.csv";
            UTF8Encoding utf8 = new UTF8Encoding();
            // The CSV text is built by the manager; this action only encodes and wraps it as a
            // file.
            var csvStringData = utf8.GetBytes(_btx.GetDashboardManager().GetFinancialReceiver_SenderWiseExportCSV(custCode, dateRange));
            return File(csvStringData, "text/csv", fileName);
        }

        [HttpGet("GetFinancialSpendYearlyDashboardData/{custoCode}/{dateRange}")]
        public EntityModel.UiModels.FinancialYearlyDashboardData GetFinancialSpendYearlyDashboardData(string custoCode, string dateRange)
        {
            // Unlike the yearly comparison action, this one returns FinancialYearlyDashboardData.
            return _btx.GetDashboardManager().GetFinancialSpendYearlyDashboardData(custoCode, dateRange);
        }

        [HttpGet("GetAverageDashboardData/{custCode}/{dateRange}")]
        public EntityModel.UiModels.AverageDashboardData GetAverageDashboardData(string custCode, string dateRange)
        {
            // Route segment custCode binds by name, as in the customer dashboard action.
            return _btx.GetDashboardManager().GetAverageDashboardData(custCode, dateRange);
        }

        [HttpGet("GetServiceTypeDashboardData/{custCode}/{dateRange}")]
        public EntityModel.UiModels.ServiceTypeDashboardData GetServiceTypeDashboardData(string custCode, string dateRange)
        {
            // The result goes back as returned by the manager; a null result gives an empty 204
            // response under the default output formatters.
            return _btx.GetDashboardManager().GetServiceTypeDashboardData(custCode, dateRange);
        }
    }
}
