/*
 * Builds the numbers and chart JSON for two dashboards: one for a single customer code and one
 * across the customers the signed-in user can see. Each entry method works out date windows from
 * the local clock, pulls lists from several repositories, and reduces them to counts or first-row
 * amounts, using zero when a list is empty. The global view scopes each repository query it makes
 * with the privilege stored by the constructor (user id plus the vertical and account manager
 * flags). The chart helpers return Newtonsoft JObjects holding a labels array and a series object
 * whose "this-week" array holds named series.
 */
using DAOTier;
using System.Runtime.CompilerServices;
using System.Security;
using Microsoft.EntityFrameworkCore;
using EntityModel.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BusinessTeir.Framework.Utils;
using EntityModel.UiModels;
using Microsoft.AspNetCore.Localization.Routing;
using NodaTime;
using Amazon.Runtime;
using System.Data;
using Microsoft.IdentityModel.Tokens;
using System.Drawing.Printing;
using System.Transactions;
using static Microsoft.Extensions.Primitives.StringSegment;
using System.Security.Cryptography;
using System.Runtime.ConstrainedExecution;
using System.CodeDom;

namespace BusinessTeir.BusinessObjects
{
    public partial class DashboardManager : RootManager
    {

        /// <summary>
        /// Read by GetGlobalCRMDashboardData as the value it puts in monthIssues.
        /// </summary>
        private double consignmentCount;
        /// <summary>
        /// Stores the caller's privilege in _signedInUserPrivilege, which GetGlobalCRMDashboardData
        /// reads to filter its queries by user id and manager role.
        /// </summary>
        public DashboardManager(SignedInUserPrivilege signedInUserPrivilege)
        {
           _signedInUserPrivilege = signedInUserPrivilege;
        }

        /// <summary>
        /// Every repository call here is filtered only by the one customer code. Counts come from
        /// filtering the fetched issue and task lists in memory, while money amounts come from the
        /// first row of each summary query.
        /// </summary>
        public CustomerDashboardData GetCustomerDashboardData(string custCode)
        {

            // Get the current date and year
            DateTime currentDate = DateTime.Now;
            // Used both for the year of the issue count and to pick the budget rows for the
            // financial year.
            int currentYear = currentDate.Year;

            // Calculate the date range for the previous Monday to Sunday
            DayOfWeek targetDay = DayOfWeek.Monday;
            // Starts from today at midnight and steps back one day at a time to the most recent
            // Monday. On a Monday the loop does not run, so this week's Monday is today. On a
            // Wednesday it steps back two days.
            DateTime previousMonday = DateTime.Today;
            while (previousMonday.DayOfWeek != targetDay)
            {
                previousMonday = previousMonday.AddDays(-1);
            }

            // The previous week runs from seven days before this week's Monday to the Sunday just
            // before it, with both bounds at midnight.
            DateTime previousWeekStart = previousMonday.AddDays(-7);
            DateTime previousWeekEnd = previousMonday.AddDays(-1);


            // Each total stays zero when its source has no rows.
            double totalAmountSpend = 0;
            double totalAmountDue = 0;
            double budgetAmount = 0;

            int lastWeekCount = 0;
            int openIssueCount = 0;
            int ismCount = 0;
            int openTaskCount = 0;
            int overdueTaskCount = 0;
            double averageDaysToPayBill = 0;


            // Seven separate fetches for the same customer code, and every figure below is derived
            // from them.
            List<Itgcustisu> itgcustisuList = GetItgCustIsuRepository().GetIssueListByCustomerCodes(custCode);
            List<Crmactivity> crmActivityList = GetCrmActivityRepository().GetTaskListByCustomerCodes(custCode);

            List<CustomerOutStandingOverdue> customerOutStandingOverdues = GetDashboardRepository().GetCustomerTotalAmountDue(custCode);
            List<CustomerOutStandingOverdue> customerOutStandingOverduesAmountSpend = GetDashboardRepository().GetCustomerTotalAmountSpent(custCode);
            List<CustomerOutStandingOverdue> customerOutStandingOverduesAvgDays = GetDashboardRepository().GetCustomerAverageNoofDaysOfPayBill(custCode);
            List<CustomerBudget> customerBudgetList = GetStrCustrRepository().GetBudgetListByCustomerCodes(custCode);
            List<MonthlySalesHistoryDBData> currentMonthData = GetDashboardRepository().GetMonthlySalesHistoryDashboardData(custCode);

            // An empty list gives 0 without filtering. Otherwise only issues whose Status is
            // exactly "OPE" are counted.
            openIssueCount = itgcustisuList != null && itgcustisuList.Count == 0 ? 0 : itgcustisuList.Where(x => x.Status == "OPE").Count();
            // AddTime is compared as a NodaTime LocalDateTime converted from the two week bounds,
            // and both ends are inclusive.
            lastWeekCount = itgcustisuList != null && itgcustisuList.Count == 0 ? 0 : itgcustisuList.Where(x => x.AddTime >= LocalDateTime.FromDateTime(previousWeekStart) && x.AddTime <= LocalDateTime.FromDateTime(previousWeekEnd)).Count();
            // Counts issues added in the current calendar year. Issues with no AddTime are
            // skipped, and the result becomes monthIssues in the output.
            ismCount = itgcustisuList != null && itgcustisuList.Count == 0 ? 0 : itgcustisuList.Where(x => x.AddTime.HasValue && x.AddTime.Value.Year == currentYear).Count();
           
            // A task counts as open when its Status is 1.
            openTaskCount = crmActivityList != null && crmActivityList.Count == 0 ? 0 : crmActivityList.Where(x => x.Status == 1).Count();
            // An overdue task is an open one whose Duedate falls before the current moment, not
            // before today's midnight.
            overdueTaskCount = crmActivityList != null && crmActivityList.Count == 0 ? 0 : crmActivityList.Where(x => x.Status == 1 && x.Duedate < LocalDateTime.FromDateTime(DateTime.Now)).Count();


            // Only the first row's Amount is used, so each query is expected to return its total
            // as a single row.
            totalAmountDue = customerOutStandingOverdues != null && customerOutStandingOverdues.Count > 0 ? Convert.ToDouble(customerOutStandingOverdues[0].Amount) : 0;
            totalAmountSpend = customerOutStandingOverduesAmountSpend != null && customerOutStandingOverduesAmountSpend.Count > 0 ? Convert.ToDouble(customerOutStandingOverduesAmountSpend[0].Amount) : 0;
            averageDaysToPayBill = customerOutStandingOverduesAvgDays != null && customerOutStandingOverduesAvgDays.Count > 0 ? Convert.ToDouble(customerOutStandingOverduesAvgDays[0].Amount) : 0;

            // Budget rows are matched on the year as a string. The total covers the financial year
            // in progress: July–December from the row of the year it began and January–June from the
            // next year's row. For example, in March 2024 it sums Jul–Dec of "2023" and Jan–Jun of "2024".
            CustomerBudget previousBudgetData = customerBudgetList.Where(x => x.Year == (currentDate.Month >= 7 ? currentYear : currentYear - 1).ToString()).FirstOrDefault();
            // Picks the row for the year in which the current financial year ends. From July
            // onward that is next year. From January to June it is the current year.
            CustomerBudget currentBudgetData = customerBudgetList.Where(x => x.Year == (currentDate.Month >= 7 ? currentYear + 1 : currentYear).ToString()).FirstOrDefault();

            // A missing budget row adds zero for its six months instead of failing, so a customer
            // with no budget shows 0.
            double julBudget = previousBudgetData == null ? 0 : Convert.ToDouble(previousBudgetData.Jul);
            double augBudget = previousBudgetData == null ? 0 : Convert.ToDouble(previousBudgetData.Aug);
            double sepBudget = previousBudgetData == null ? 0 : Convert.ToDouble(previousBudgetData.Sep);
            double octBudget = previousBudgetData == null ? 0 : Convert.ToDouble(previousBudgetData.Oct);
            double novBudget = previousBudgetData == null ? 0 : Convert.ToDouble(previousBudgetData.Nov);
            double decBudget = previousBudgetData == null ? 0 : Convert.ToDouble(previousBudgetData.Dec);
            double janBudget = currentBudgetData == null ? 0 : Convert.ToDouble(currentBudgetData.Jan);
            double febBudget = currentBudgetData == null ? 0 : Convert.ToDouble(currentBudgetData.Feb);
            double marBudget = currentBudgetData == null ? 0 : Convert.ToDouble(currentBudgetData.Mar);
            double aprBudget = currentBudgetData == null ? 0 : Convert.ToDouble(currentBudgetData.Apr);
            double mayBudget = currentBudgetData == null ? 0 : Convert.ToDouble(currentBudgetData.May);
            double junBudget = currentBudgetData == null ? 0 : Convert.ToDouble(currentBudgetData.Jun);

            // Sums all twelve months across the two rows to give the financial-year budget.
            budgetAmount = janBudget + febBudget + marBudget + aprBudget + mayBudget + junBudget + julBudget + augBudget
                + sepBudget + octBudget + novBudget + decBudget;

            // The chart fields hold the text of whatever each helper returns, through ToString.
            // budgetActual is built from the monthly sales rows fetched above, while the other
            // helpers fetch their own data by customer code.
            CustomerDashboardData customerDashboardData = new CustomerDashboardData { 
                totalAmountDue = totalAmountDue,
                totalAmountSpend = totalAmountSpend,
                budgetAmount = budgetAmount,
                averageDaysToPayBill = Math.Round(averageDaysToPayBill,2),
                openIssues = openIssueCount,
                lastWeekIssues = lastWeekCount,
                monthIssues = ismCount,
                openTask = openTaskCount,
                overDueTask = overdueTaskCount,
                paymentPerformance = GetCustomerPaymentPerformance(custCode).ToString(),             
                consignments = GetCustomerConsignment(custCode).ToString() ,
                budgetActual= GetCustomerRevenue(currentMonthData).ToString(),
                budget = GetCustomerBudgetJson(custCode).ToString(),
                paymentTerms = GetCustomerPaymentTerms(custCode).ToString()
            };
            return customerDashboardData;
        }
        /// <summary>
        /// Gives the same kind of summary as the customer view, but across the customers the
        /// signed-in user can see. Each count comes from a repository query that already aggregates
        /// and is passed the user id and role flags.
        /// </summary>
        public DashboardData GetGlobalCRMDashboardData()
        {

            // Get the current date and year
            DateTime currentDate = DateTime.Now;
            int currentYear = currentDate.Year;

            // Calculate the date range for the previous Monday to Sunday
            DayOfWeek targetDay = DayOfWeek.Monday;
            // The same Monday-to-Sunday window as in GetCustomerDashboardData, here passed to the
            // repository as LocalDateTime bounds instead of being filtered in memory.
            DateTime previousMonday = DateTime.Today;
            while (previousMonday.DayOfWeek != targetDay)
            {
                previousMonday = previousMonday.AddDays(-1);
            }

            DateTime previousWeekStart = previousMonday.AddDays(-7);
            DateTime previousWeekEnd = previousMonday.AddDays(-1);



            // Starts at zero and goes into outStandingCustomerCount as it stands.
            int outStandingCustomerCount = 0;
            int openDealCount = 0;
            int openTask = 0;
            int overdueTask = 0;
            int openIssue = 0;
            int lastWeekIssue = 0;
            double revenueFY = 0;

            List<CustomerCount> openDealCountList = GetDashboardRepository().GetGlobalCustomerList_MeetingOverDue(_signedInUserPrivilege.userId, _signedInUserPrivilege.isVerticalManager, _signedInUserPrivilege.isAccountManager);
            // The first row's count becomes openDeal, or 0 when the query returns nothing.
            openDealCount = openDealCountList != null && openDealCountList.Count > 0 ? openDealCountList[0].count : 0;

            List<CustomerOutStandingOverdue> outStandingOverdueList = GetDashboardRepository().GetCustomerDashboardDataOverdue(_signedInUserPrivilege.userId, _signedInUserPrivilege.isVerticalManager, _signedInUserPrivilege.isAccountManager);
            List<CustomerOutStandingOverdue> financialRevenueList = GetDashboardRepository().GetCustomerDashboardDataFinancialRevenue(_signedInUserPrivilege.userId, _signedInUserPrivilege.isVerticalManager, _signedInUserPrivilege.isAccountManager);

            // Only the first row's Amount is read as the financial-year revenue.
            revenueFY = financialRevenueList != null && financialRevenueList.Count > 0 ? Convert.ToDouble(financialRevenueList[0].Amount) : 0;

            List<CustomerCount> openIssueCountList = GetDashboardRepository().GetGlobalCustomerList_OpenIssues(_signedInUserPrivilege.userId, _signedInUserPrivilege.isVerticalManager, _signedInUserPrivilege.isAccountManager);
            openIssue = openIssueCountList != null && openIssueCountList.Count > 0 ? openIssueCountList[0].count : 0;

            List<CustomerCount> lastWeekIssueList = GetDashboardRepository().GetGlobalCustomerList_LastWeekIssues(_signedInUserPrivilege.userId, _signedInUserPrivilege.isVerticalManager, _signedInUserPrivilege.isAccountManager, LocalDateTime.FromDateTime(previousWeekStart), LocalDateTime.FromDateTime(previousWeekEnd));
            lastWeekIssue = lastWeekIssueList != null && lastWeekIssueList.Count > 0 ? lastWeekIssueList[0].count : 0;

            List<CustomerCount> openTaskList = GetDashboardRepository().GetGlobalCustomerList_OpenTask(_signedInUserPrivilege.userId, _signedInUserPrivilege.isVerticalManager, _signedInUserPrivilege.isAccountManager);
            openTask = openTaskList != null && openTaskList.Count > 0 ? openTaskList[0].count : 0;

            List<CustomerCount> overdueTaskList = GetDashboardRepository().GetGlobalCustomerList_OverDueTask(_signedInUserPrivilege.userId, _signedInUserPrivilege.isVerticalManager, _signedInUserPrivilege.isAccountManager);
            overdueTask = overdueTaskList != null && overdueTaskList.Count > 0 ? overdueTaskList[0].count : 0;

            // The previous financial year's rows decide which customers appear in the spend chart
            // and in what order.
            List<FySalesHistoryDBData> previousFYSalesHistoryDBDataList1 = GetDashboardRepository().GetPreviousFinancialSalesHistoryForGlobalDashboardData(_signedInUserPrivilege.userId, _signedInUserPrivilege.isVerticalManager, _signedInUserPrivilege.isAccountManager);
          
           
            DashboardData globalCRMDashboardData = new DashboardData
            {
                outStandingCustomerCount = outStandingCustomerCount,

                invoiceOverDueAmount = (outStandingOverdueList != null && outStandingOverdueList.Count > 0) ? Convert.ToDouble(outStandingOverdueList[0].Amount) : 0,
                totalDueAllCustomer = (outStandingOverdueList != null && outStandingOverdueList.Count > 0) ? Convert.ToDouble(outStandingOverdueList[0].Amount) : 0,
                revenueFY = revenueFY,
                openDeal = openDealCount,
                openTask = openTask,
                overDueTask = overdueTask,
                openIssues = openIssue,
                lastWeekIssues = lastWeekIssue,
                spendcurentFYvsLASTFY = GetDashboardDataForSpendCurentFYvsLASTFY(previousFYSalesHistoryDBDataList1).ToString(),
                consignments = GetDashboardDataForConsignments(_signedInUserPrivilege.userId, _signedInUserPrivilege.isVerticalManager, _signedInUserPrivilege.isAccountManager).ToString(),
                newVsReturning = GetDashboardDataForNewVsReturning(_signedInUserPrivilege.userId, _signedInUserPrivilege.isVerticalManager, _signedInUserPrivilege.isAccountManager).ToString(),
                monthIssues = consignmentCount
            };
            return globalCRMDashboardData;
        }
        /// <summary>
        /// Lines up each customer's current-FY sales against its previous-FY sales for a two-series
        /// column chart. The input list sets the labels and order, and current-FY figures are
        /// looked up by CustCode.
        /// </summary>
        public JObject GetDashboardDataForSpendCurentFYvsLASTFY(List<FySalesHistoryDBData> dbDataList)
        {
            // Get the current date and year
            DateTime currentDate = DateTime.Now;
            int currentYear = currentDate.Year;

            List<string> busNames = new List<string>();
            List<double> currentSalesHistoryAmounts = new List<double>();
            List<double> previousSalesHistoryAmounts = new List<double>();

            // Customer codes are joined with ',' between them, so codes A and B become the single
            // string A','B for the repository call.
            string strCustCodes = string.Join("','", dbDataList.Select(x => x.CustCode));
            List<FySalesHistoryDBData> currentFYSalesHistoryDBDataList = GetDashboardRepository().GetCurrentFinancialSalesHistoryForGlobalDashboardData(strCustCodes);

            foreach (FySalesHistoryDBData data in dbDataList)
            {
                busNames.Add(data.BusName);
                previousSalesHistoryAmounts.Add(data.SalesAmount);
                // Takes the first current-FY row with a matching CustCode, or 0 when there is
                // none. Because every input row adds exactly one value to each of the three lists,
                // labels and both series stay aligned by index.
                currentSalesHistoryAmounts.Add(currentFYSalesHistoryDBDataList.Where(x => x.CustCode == data.CustCode).FirstOrDefault() != null ?
                                                currentFYSalesHistoryDBDataList.Where(x => x.CustCode == data.CustCode).FirstOrDefault().SalesAmount : 0);
            }

            // The result has the shape {"labels":[names],"series":{"this-week":[{"name":"Current
            // FY","type":"column","data":[...]},{"name":"Last
            // FY","type":"column","data":[...]}]}}. Each series' name and type are attached to it
            // in the JSON.
            JObject dataOne = new JObject(
                new JProperty("name", "Current FY"),
                new JProperty("type", "column"),
                new JProperty("data", currentSalesHistoryAmounts)
            );

            JObject dataTwo = new JObject(
                                new JProperty("name", "Last FY"),
                                new JProperty("type", "column"),
                                new JProperty("data", previousSalesHistoryAmounts)
                            );

            // Create the data array
            JArray dataArray = new JArray();
            dataArray.Add(dataOne);
            dataArray.Add(dataTwo);

            // Create the "this-week" object
            JObject thisWeekObj = new JObject(
                new JProperty("this-week", dataArray)
            );

            // Create the final JSON structure
            JObject finalObj = new JObject(
                new JProperty("labels", busNames),
                new JProperty("series", thisWeekObj)
            );

            return finalObj;
        }
        /// <summary>
        /// Compares each customer's actual payment days with the days agreed in its terms, as a
        /// column series against a line series, for at most ten customers.
        /// </summary>
        public JObject GetDashboardDataForPaymentperformance(List<Strcustr> strcustrList, List<Strtermr> termList, List<CustomerMonthlyConsignment> dbActualPayment)
        {
            // Keeps only the first ten customers in the order given, so the caller's sort decides
            // who is shown.
            if(strcustrList.Count>10)
            {
                strcustrList=strcustrList.Take(10).ToList();
            }

            List<string> busNames = new List<string>();
            List<string> actualDaysArray = new List<string>();
            List<int> agreedDaysArray = new List<int>();

            foreach (Strcustr strcustr in strcustrList)
            {
                busNames.Add(strcustr.BusName);

                // Consignment rows are matched by comparing their BusName field with the
                // customer's CustCode. The average of their Qty values is taken as the actual
                // days.
                List<CustomerMonthlyConsignment> accountConsignmentList = dbActualPayment.Where(x => x.BusName == strcustr.CustCode).ToList<CustomerMonthlyConsignment>();
                // Actual values are stored as strings, and "0" is used when there are no matching
                // rows. Agreed values are stored as integers.
                actualDaysArray.Add(accountConsignmentList != null && accountConsignmentList.Count > 0 ? accountConsignmentList.Average(x => x.Qty).ToString() :"0");

                // The agreed days are the DueDays of the first term whose TermsCode matches the
                // customer's. A customer with no matching term gets 0.
                Strtermr termData = termList.Where(x => x.TermsCode == strcustr.TermsCode).FirstOrDefault();
                agreedDaysArray.Add(termData == null ? 0 : Convert.ToInt32(termData.DueDays));
            }

            JObject dataOne = new JObject(
                new JProperty("name", "Actual"),
                new JProperty("type", "column"),
                new JProperty("data", actualDaysArray)
            );

            JObject dataTwo = new JObject(
                                new JProperty("name", "Agreed"),
                                new JProperty("type", "line"),
                                new JProperty("data", agreedDaysArray)
                            );

            // Create the data array
            JArray dataArray = new JArray();
            dataArray.Add(dataOne);
            dataArray.Add(dataTwo);

            // Create the "this-week" object
            JObject thisWeekObj = new JObject(
                new JProperty("this-week", dataArray)
            );

           

            // Create the final JSON structure
            JObject finalObj = new JObject(
                new JProperty("labels", busNames),
                new JProperty("series", thisWeekObj)
            );
            // Same labels and "this-week" series layout as the spend chart, so the same client
            // code can render both.
            return finalObj;
        }
    }
}
