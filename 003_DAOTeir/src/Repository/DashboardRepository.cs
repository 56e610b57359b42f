/*
 * Builds raw SQL text for dashboard figures, runs each statement through the shared localdbContext
 * with FromSqlRaw, and returns the rows as lists. Filter values are spliced into single-quoted
 * literals after EscapeLiteral or EscapeLiteralList double their quotes;
 * GetGlobalCustomerList_LastWeekIssues instead passes its values as FromSqlRaw parameters. Date
 * windows come from a caller's two-part range string, from FinancialYearStart for July-to-June
 * years, or from today for the previous month or the trailing year. Many queries limit customers
 * with a Strcustr subquery built from a user ID and two manager flags. The three shipment reports
 * then rewrite state names to upper-case abbreviations in memory.
 */
using EntityModel.Models;
using EntityModel.UiModels;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using NodaTime;

namespace DAOTeir.Repository
{
	/// <summary>
	/// Holds no state of its own beyond the context, so each method is an independent query.
	/// Results are keyless projections mapped by column alias, so every alias in a query must match
	/// a property of the entity set it is read through.
	/// </summary>
	public class DashboardRepository
	{
        /// <summary>
        /// Every method reads through this one context. Its entity sets such as DifotDBDatas or
        /// CustomerCounts act only as shapes for FromSqlRaw results here.
        /// </summary>
        private localdbContext _ctx;
        public DashboardRepository(localdbContext ctx)
		{
            _ctx = ctx;
		}

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. O'Brien
        /// becomes O''Brien. A null input returns null, which interpolates as empty text, giving
        /// ''.
        /// </summary>
        private static string? EscapeLiteral(string? value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Takes codes already joined by the separator ',' (quote, comma, quote), escapes each
        /// piece on its own and rejoins them. Callers wrap the result in ('...'), so "A1','O'B"
        /// becomes ('A1','O''B'). The separator quotes survive because the split removes them
        /// before escaping. A null value throws, because Split is called on it directly.
        /// </summary>
        private static string EscapeLiteralList(string value)
        {
            return string.Join("','", value.Split("','").Select(v => EscapeLiteral(v)));
        }

        /// <summary>
        /// Returns consignment rows from oxcconne_history for one date range, joined to customer
        /// name, receiver town, POD event date and the oxvshede description. Passing a stateCode
        /// also turns on the carrier lookup below. Rows are post-processed in place before return.
        /// </summary>
        public List<DifotDBData> GetDifotDashboardData(string dateRange, string custCode, string? stateCode = null)
        {
            // dateRange is split on '-' into two parts, and each part is split on '/' and
            // reordered third-second-first. For example, "01/07/2023-30/06/2024" gives fromDate
            // 2023-07-01 and toDate 2024-06-30. Fewer than two '-' parts or three '/' parts throws
            // IndexOutOfRangeException.
            var fromDate = $"{dateRange.Split('-')[0].Split('/')[2]}-{dateRange.Split('-')[0].Split('/')[1]}-{dateRange.Split('-')[0].Split('/')[0]}";
            var toDate = $"{dateRange.Split('-')[1].Split('/')[2]}-{dateRange.Split('-')[1].Split('/')[1]}-{dateRange.Split('-')[1].Split('/')[0]}";
            // The POD join keeps the newest-stage filter in the ON clause, so consignments without
            // a POD action still appear, with a null Eventdate. DeliveredDays, CarrierCode and
            // CarrierName are placeholder columns that the loop below fills.
            string query = $"SELECT oxcconne_history.ref_no as RefNo, doc_status as DocStatus, add_date as AddDate, oxcconne_history.cust_code as CustCode, strcustr.bus_name as BusName, job_type as JobType, service as Service, send_name as SendName, send_post_code as SendPostCode,send_state as SendState, rec_name as RecName, rec_post_code as RecPostCode,rec_state as RecState,oxcpostr.town_code as TownCode, oxvshede.description as Description, pu_date as PuDate,del_date as DelDate,delivery_est_days as DeliveryEstDays,delivery_est_date as DeliveryEstDate,oxccactd.act_date as Eventdate, 0 as DeliveredDays, '' as CarrierCode, '' as CarrierName FROM oxcconne_history LEFT JOIN strcustr ON oxcconne_history.cust_code=strcustr.cust_code LEFT JOIN oxcpostr ON oxcpostr.post_code=oxcconne_history.rec_post_code LEFT JOIN oxccactd ON oxccactd.doc_no=oxcconne_history.doc_no and oxccactd.doc_type = 'C' and new_stage = 'POD' LEFT JOIN oxvshede ON oxvshede.doc_no=oxcconne_history.carrierid WHERE oxcconne_history.doc_type = 'C' AND doc_date between '{EscapeLiteral(fromDate)}' and '{EscapeLiteral(toDate)}'";
          
            // "0" means all customers. Any other value is taken as one or more codes joined by ','
            // (quote, comma, quote), as EscapeLiteralList expects.
            if (custCode != "0")
            {
                query = $"{query} AND oxcconne_history.cust_code In ('{EscapeLiteralList(custCode)}')";
            }
           
            // Both null and "" skip the state filter. A given state must match rec_state exactly
            // as stored, before the in-memory abbreviation below.
            if (!string.IsNullOrEmpty(stateCode))
            {
                query = $"{query} AND oxcconne_history.rec_state='{EscapeLiteral(stateCode)}'";
            }

            // ToList runs the query now, so the loop below edits materialized objects, not
            // database rows.
            var trackingData = _ctx.DifotDBDatas.FromSqlRaw(query).ToList();
           
            List<DifotShipmentDBData> shipmentData = new List<DifotShipmentDBData>();
            // The shipment list stays empty without a stateCode. The carrier assignment in the
            // loop is guarded by the same condition, so the two must stay in step.
            if (!string.IsNullOrEmpty(stateCode))
            {
                // Links each consignment through oxcmfstd (con_note_no) to oxcmfste and its
                // non-null sub_code, and names the carrier from oxccsubr. This query filters only
                // on add_date in the same range, not on customer or state.
                string shipmentquery = $"select oxcconne_history.ref_no as RefNo,oxcconne_history.doc_no as DocNo,oxcmfste.sub_code as CarrierCode,oxccsubr.contact_name as CarrierName,oxcconne_history.rec_state as ReceiverState FROM oxcconne_history, oxcmfstd, oxcmfste LEFT JOIN oxccsubr ON oxccsubr.sub_code=oxcmfste.sub_code WHERE oxcconne_history.doc_no=oxcmfstd.con_note_no and oxcmfstd.doc_no=oxcmfste.doc_no and oxcmfste.sub_code is not null AND oxcconne_history.add_date between '{EscapeLiteral(fromDate)}' and '{EscapeLiteral(toDate)}'";
                shipmentData = _ctx.DifotShipmentDBDatas.FromSqlRaw(shipmentquery).ToList();
            }

            // Each row's RecState is mapped to an abbreviation by a case-insensitive match on the
            // short code or the full name. Values that match none of the seven pairs keep their
            // original text.
            foreach (var row in trackingData)
            {
                // Null receiver states become "-" here, whereas GetExceptionDashboardData leaves
                // them null.
                if (row.RecState == null)
                {
                    row.RecState = "-";
                }
                else if (row.RecState.ToLower().Equals("vic") || row.RecState.ToLower().Equals("victoria"))
                {
                    row.RecState = "VIC";
                }
                else if (row.RecState.ToLower().Equals("nsw") || row.RecState.ToLower().Equals("NEW SOUTH WALES".ToLower()))
                {
                    row.RecState = "NSW";
                }
                else if (row.RecState.ToLower().Equals("wa") || row.RecState.ToLower().Equals("Western Australia".ToLower()))
                {
                    row.RecState = "WA";
                }
                else if (row.RecState.ToLower().Equals("qld") || row.RecState.ToLower().Equals("Queensland".ToLower()))
                {
                    row.RecState = "QLD";
                }
                else if (row.RecState.ToLower().Equals("tas") || row.RecState.ToLower().Equals("tasmania".ToLower()))
                {
                    row.RecState = "TAS";
                }
                else if (row.RecState.ToLower().Equals("nt") || row.RecState.ToLower().Equals("northern territory".ToLower()))
                {
                    row.RecState = "NT";
                }
                else if (row.RecState.ToLower().Equals("act") || row.RecState.ToLower().Equals("australian capital territory".ToLower()))
                {
                    row.RecState = "ACT";
                }

                // Stores the sign of comparing the estimated delivery date with the POD event
                // date: above zero when the estimate is later than the event, below zero when it
                // is earlier, and zero when they are equal or either date is missing.
                row.DeliveredDays = row.DeliveryEstDate.HasValue && row.Eventdate.HasValue ? row.DeliveryEstDate.Value.CompareTo(row.Eventdate.Value) : 0;

                // Without a stateCode, CarrierCode and CarrierName keep the empty strings selected
                // by the main query.
                if (!string.IsNullOrEmpty(stateCode))
                {
                    // The first shipment with the same RefNo wins. A reference with several
                    // manifest lines still yields one carrier, and the scan is linear per row.
                    var shipment = shipmentData.Where(x => x.RefNo == row.RefNo).FirstOrDefault();
                    if (shipment != null)
                    {
                        row.CarrierCode = shipment.CarrierCode;
                        row.CarrierName = shipment.CarrierName;
                    }
                    else
                    {
                        // "NA" marks that a state was requested but no manifest line with a
                        // carrier matched this reference.
                        row.CarrierCode = "NA";
                        row.CarrierName = "NA";
                    }
                }
            }

            return trackingData;
        }

        /// <summary>
        /// Returns delay actions (delay_reason 'Y') recorded in oxccactd, each with its oxcdelay
        /// description and the consignment's customer and receiver state. The date range string
        /// follows the same rules as in GetDifotDashboardData. An empty RecCode means no state
        /// filter.
        /// </summary>
        public List<ExceptionDBData> GetExceptionDashboardData(string dateRange, string custCode, string RecCode)
        {
            var fromDate = $"{dateRange.Split('-')[0].Split('/')[2]}-{dateRange.Split('-')[0].Split('/')[1]}-{dateRange.Split('-')[0].Split('/')[0]}";
            var toDate = $"{dateRange.Split('-')[1].Split('/')[2]}-{dateRange.Split('-')[1].Split('/')[1]}-{dateRange.Split('-')[1].Split('/')[0]}";
            // The window applies to act_date, the action date, not to the consignment date used by
            // the other shipment reports. A reference with several history rows yields one result
            // per history row.
            string query = $"select oxccactd.ref_no as RefNo, oxcconne_history.cust_code as CustCode, oxcconne_history.rec_state as RecState, oxccactd.doc_no as DocNo, oxccactd.action_code as DelayCode, oxcdelay.delay_desc as DelayDescription from oxccactd, oxcdelay, oxcconne_history  where oxcconne_history.ref_no=oxccactd.ref_no AND oxccactd.delay_reason='Y' AND oxccactd.action_code=oxcdelay.delay_reason_code AND oxccactd.act_date between '{EscapeLiteral(fromDate)}' and '{EscapeLiteral(toDate)}'";

            if (custCode != "0")
            {
                query = $"{query} AND oxcconne_history.cust_code In ('{EscapeLiteralList(custCode)}')";
            }

            if(!string.IsNullOrEmpty(RecCode))
            {
                query = $"{query} AND oxcconne_history.rec_state='{EscapeLiteral(RecCode)}'";
            }
            
            var exceptionData = _ctx.ExceptionDBDatas.FromSqlRaw(query).ToList();
            // Applies the same seven-state abbreviation mapping as GetDifotDashboardData.
            foreach (var row in exceptionData)
            {
                // Null states are left null and skipped, since the comparisons below would throw
                // on them.
                if (row.RecState == null)
                {
                    continue;
                }

                if (row.RecState.ToLower().Equals("vic") || row.RecState.ToLower().Equals("victoria"))
                {
                    row.RecState = "VIC";
                }
                else if (row.RecState.ToLower().Equals("nsw") || row.RecState.ToLower().Equals("NEW SOUTH WALES".ToLower()))
                {
                    row.RecState = "NSW";
                }
                else if (row.RecState.ToLower().Equals("wa") || row.RecState.ToLower().Equals("Western Australia".ToLower()))
                {
                    row.RecState = "WA";
                }
                else if (row.RecState.ToLower().Equals("qld") || row.RecState.ToLower().Equals("Queensland".ToLower()))
                {
                    row.RecState = "QLD";
                }
                else if (row.RecState.ToLower().Equals("tas") || row.RecState.ToLower().Equals("tasmania".ToLower()))
                {
                    row.RecState = "TAS";
                }
                else if (row.RecState.ToLower().Equals("nt") || row.RecState.ToLower().Equals("northern territory".ToLower()))
                {
                    row.RecState = "NT";
                }
                else if (row.RecState.ToLower().Equals("act") || row.RecState.ToLower().Equals("australian capital territory".ToLower()))
                {
                    row.RecState = "ACT";
                }

            }
            return exceptionData;
        }
        /// <summary>
        /// Returns consignments with amounts, weights, volume and fuel levy for one date range,
        /// optionally filtered by customer list, receiver state and sender state. Each state filter
        /// is added only when its parameter is non-empty.
        /// </summary>
        public List<FinancialDBData> GetFinancialDashboardData(string dateRange, string custCode, string? receivedstateCode = null, string? senderstateCode = null)
        {
            var fromDate = $"{dateRange.Split('-')[0].Split('/')[2]}-{dateRange.Split('-')[0].Split('/')[1]}-{dateRange.Split('-')[0].Split('/')[0]}";
            var toDate = $"{dateRange.Split('-')[1].Split('/')[2]}-{dateRange.Split('-')[1].Split('/')[1]}-{dateRange.Split('-')[1].Split('/')[0]}";
            // Excludes cancelled documents ('CAN') and WAREHOUSE jobs. total_vol is selected
            // twice, as Cubed and as TotalVol, so both properties receive the same value.
            string query = $"SELECT oxcconne_history.ref_no as RefNo, oxcconne_history.doc_no as DocNo, doc_status as DocStatus, add_date as AddDate, oxcconne_history.cust_code as CustCode, job_type as JobType, service as ServiceType, send_state as SenderState, rec_state as ReceiverState, doc_amount as Amount, total_weight as ChargeableWeight, deadweight as Deadweight, total_vol as Cubed, total_items as Items, fuel_levy_amount as FuelLevy, total_vol as TotalVol FROM oxcconne_history WHERE doc_status!='CAN' and job_type!='WAREHOUSE' AND doc_date between '{EscapeLiteral(fromDate)}' and '{EscapeLiteral(toDate)}'";

            // These columns are not table-qualified, because only oxcconne_history is in the FROM
            // clause.
            if (custCode != "0")
            {
                query = $"{query} AND cust_code In ('{EscapeLiteralList(custCode)}')";
            }

            if (!string.IsNullOrEmpty(receivedstateCode))
            {
                query = $"{query} AND rec_state='{EscapeLiteral(receivedstateCode)}'";
            }

            if (!string.IsNullOrEmpty(senderstateCode))
            {
                query = $"{query} AND send_state='{EscapeLiteral(senderstateCode)}'";
            }


            var trackingData = _ctx.FinancialDBDatas.FromSqlRaw(query).ToList();
            // Receiver and sender states are abbreviated independently, with the same seven-state
            // mapping as the other reports.
            foreach (var row in trackingData)
            {
                // Null and empty values are both skipped and returned unchanged.
                if(!string.IsNullOrEmpty(row.ReceiverState) )
                {
                   
                    if (row.ReceiverState.ToLower().Equals("vic") || row.ReceiverState.ToLower().Equals("victoria"))
                    {
                        row.ReceiverState = "VIC";
                    }
                    else if (row.ReceiverState.ToLower().Equals("nsw") || row.ReceiverState.ToLower().Equals("NEW SOUTH WALES".ToLower()))
                    {
                        row.ReceiverState = "NSW";
                    }
                    else if (row.ReceiverState.ToLower().Equals("wa") || row.ReceiverState.ToLower().Equals("Western Australia".ToLower()))
                    {
                        row.ReceiverState = "WA";
                    }
                    else if (row.ReceiverState.ToLower().Equals("qld") || row.ReceiverState.ToLower().Equals("Queensland".ToLower()))
                    {
                        row.ReceiverState = "QLD";
                    }
                    else if (row.ReceiverState.ToLower().Equals("tas") || row.ReceiverState.ToLower().Equals("tasmania".ToLower()))
                    {
                        row.ReceiverState = "TAS";
                    }
                    else if (row.ReceiverState.ToLower().Equals("nt") || row.ReceiverState.ToLower().Equals("northern territory".ToLower()))
                    {
                        row.ReceiverState = "NT";
                    }
                    else if (row.ReceiverState.ToLower().Equals("act") || row.ReceiverState.ToLower().Equals("australian capital territory".ToLower()))
                    {
                        row.ReceiverState = "ACT";
                    }
                }

                
                if (!string.IsNullOrEmpty(row.SenderState) )
                {
                  
                    if (row.SenderState.ToLower().Equals("vic") || row.SenderState.ToLower().Equals("victoria"))
                    {
                        row.SenderState = "VIC";
                    }
                    else if (row.SenderState.ToLower().Equals("nsw") || row.SenderState.ToLower().Equals("NEW SOUTH WALES".ToLower()))
                    {
                        row.SenderState = "NSW";
                    }
                    else if (row.SenderState.ToLower().Equals("wa") || row.SenderState.ToLower().Equals("Western Australia".ToLower()))
                    {
                        row.SenderState = "WA";
                    }
                    else if (row.SenderState.ToLower().Equals("qld") || row.SenderState.ToLower().Equals("Queensland".ToLower()))
                    {
                        row.SenderState = "QLD";
                    }
                    else if (row.SenderState.ToLower().Equals("tas") || row.SenderState.ToLower().Equals("tasmania".ToLower()))
                    {
                        row.SenderState = "TAS";
                    }
                    else if (row.SenderState.ToLower().Equals("nt") || row.SenderState.ToLower().Equals("northern territory".ToLower()))
                    {
                        row.SenderState = "NT";
                    }
                    else if (row.SenderState.ToLower().Equals("act") || row.SenderState.ToLower().Equals("australian capital territory".ToLower()))
                    {
                        row.SenderState = "ACT";
                    }
                }
            }
            return trackingData;
        }

        // The financial year in progress began in July of this year, or of the last one from January to June.
        private static int FinancialYearStart(DateTime now) => now.Month >= 7 ? now.Year : now.Year - 1;

        /// <summary>
        /// Sums gross_amount per customer, year and month for the given codes. The two substrings
        /// take characters 1–4 and 6–7 of monthly_period, so a period such as "2024-03" yields
        /// PeriodYear "2024" and PeriodMonth "03". GROUP BY and ORDER BY 1,2,3 refer to those
        /// selected columns by position.
        /// </summary>
        public List<MonthlySalesHistoryDBData> GetMonthlySalesHistoryDashboardData(string custCode)
        {
            string query = $"select cust_code as CustCode, substring(monthly_period from 1 for 4) as PeriodYear, substring(monthly_period from 6 for 2) as PeriodMonth, sum(gross_amount) as SalesAmount from monthly_sales_history where cust_code IN ('{EscapeLiteralList(custCode)}') group by 1,2,3 order by 1,2,3";
            return _ctx.MonthlySalesHistoryDBDatas.FromSqlRaw(query).ToList();
        }

        /// <summary>
        /// Returns the top ten customers by summed gross_amount over the financial year before the
        /// one in progress, limited to the customers picked by the user and manager flags.
        /// </summary>
        public List<FySalesHistoryDBData> GetPreviousFinancialSalesHistoryForGlobalDashboardData(string userID, bool isVerticalManager, bool isAccountManager)
        {

            DateTime now = DateTime.Now;
            // In March 2024 this yields 2023, so the window below is '2022-07' to '2023-06'.
            var currentYear = FinancialYearStart(now);

            // "1=1" lets each optional condition be appended with AND. With both flags false every
            // customer is included; with both true a customer must match both the salesperson and
            // the business-type subquery.
            string customerCodes = $"Select cust_code from Strcustr where 1=1 ";
            if (isAccountManager)
            {
                customerCodes = $"{customerCodes} AND sls_psn_code In (Select sman_code from Itgslspr where user_id='{EscapeLiteral(userID)}')";
            }
            if (isVerticalManager)
            {
                customerCodes = $"{customerCodes} AND business_type In (Select bus_type_code from Itgbusinesstype where manager_user_id='{EscapeLiteral(userID)}')";
            }
            // monthly_period is compared as text, so the bounds work only while periods keep a
            // zero-padded year-month form. ORDER BY 3 desc with limit 10 keeps the ten largest
            // totals.
            string query = $"select monthly_sales_history.cust_code as CustCode, strcustr.bus_name as BusName, sum(gross_amount) as SalesAmount from monthly_sales_history, strcustr where strcustr.cust_code In ({customerCodes}) AND monthly_sales_history.cust_code = strcustr.cust_code and monthly_period between '{currentYear - 1}-07' and '{currentYear}-06' group by 1,2 order by 3 desc limit 10 ";
            return _ctx.FySalesHistoryDBDatas.FromSqlRaw(query).ToList();
        }
        /// <summary>
        /// Same top-ten totals as the previous method, but for the financial year in progress and
        /// for an explicit list of customer codes. In March 2024 the window is '2023-07' to
        /// '2024-06'.
        /// </summary>
        public List<FySalesHistoryDBData> GetCurrentFinancialSalesHistoryForGlobalDashboardData(string customerCode)
        {
            DateTime now = DateTime.Now;
            var currentYear = FinancialYearStart(now);

            string query = $"select monthly_sales_history.cust_code as CustCode, strcustr.bus_name as BusName, sum(gross_amount) as SalesAmount from monthly_sales_history, strcustr where strcustr.cust_code In ('{EscapeLiteralList(customerCode)}') AND monthly_sales_history.cust_code = strcustr.cust_code and monthly_period between '{currentYear}-07' and '{(currentYear + 1)}-06' group by 1,2 order by 3 desc limit 10 ";
            return _ctx.FySalesHistoryDBDatas.FromSqlRaw(query).ToList();
        }

        /// <summary>
        /// Returns one row whose Amount is the total nonzero balance of open items for the selected
        /// customers. An item counts only if an oxrstate row whose stmt_no matches its po_no has an
        /// end_date older than today minus the customer's terms due_days.
        /// </summary>
        public List<CustomerOutStandingOverdue> GetCustomerDashboardDataOverdue(string userID, bool isVerticalManager, bool isAccountManager)
        {
            string customerCodes = $"Select cust_code from Strcustr where 1=1 ";
            if (isAccountManager)
            {
                customerCodes = $"{customerCodes} AND sls_psn_code In (Select sman_code from Itgslspr where user_id='{EscapeLiteral(userID)}')";
            }
            if (isVerticalManager)
            {
                customerCodes = $"{customerCodes} AND business_type In (Select bus_type_code from Itgbusinesstype where manager_user_id='{EscapeLiteral(userID)}')";
            }

            // Aggregating without GROUP BY always yields one row. Its Amount is null when nothing
            // qualifies.
            string query = $"select sum(balance) as Amount from stropend, strtermr, strcustr where strcustr.cust_code In ({customerCodes}) And strcustr.terms_code = strtermr.terms_code and stropend.cust_code = strcustr.cust_code and balance != 0 and exists(select * from oxrstate where stmt_no = stropend.po_no and end_date < current_date - strtermr.due_days)";
            return _ctx.CustomerOutStandingOverdues.FromSqlRaw(query).ToList();
        }
        /// <summary>
        /// Returns one row with the summed orig_amount of items invoiced in the current financial
        /// year for the selected customers, cast to integer.
        /// </summary>
        public List<CustomerOutStandingOverdue> GetCustomerDashboardDataFinancialRevenue(string userID, bool isVerticalManager, bool isAccountManager)
        {
            // Get current Year
            DateTime now = DateTime.Now;
            var currentYear = FinancialYearStart(now);
            // In March 2024 these bounds are 2023-07-01 and 2024-06-30. Both ends are inclusive
            // under BETWEEN.
            string fromDate = $"{currentYear}-07-01";
            string toDate = $"{(currentYear + 1)}-06-30";

            string customerCodes = $"Select cust_code from Strcustr where 1=1 ";
            if (isAccountManager)
            {
                customerCodes = $"{customerCodes} AND sls_psn_code In (Select sman_code from Itgslspr where user_id='{EscapeLiteral(userID)}')";
            }
            if (isVerticalManager)
            {
                customerCodes = $"{customerCodes} AND business_type In (Select bus_type_code from Itgbusinesstype where manager_user_id='{EscapeLiteral(userID)}')";
            }

            string query = $"select cast(sum(orig_amount) as integer) as Amount from stropend where cust_code In ({customerCodes}) And inv_date Between '{fromDate}' AND '{toDate}'";
            return _ctx.CustomerOutStandingOverdues.FromSqlRaw(query).ToList();
        }

        /// <summary>
        /// Counts non-cancelled 'C' documents in oxcconne per month number for the selected
        /// customers in the current financial year, busiest month first. BusName is returned empty.
        /// Because July to June covers each month number once, each row is one calendar month.
        /// </summary>
        public List<CustomerMonthlyConsignment> GetCustomerDashboardDataForConsignment(string userID, bool isVerticalManager, bool isAccountManager)
        {
            string customerCodes = $"Select cust_code from Strcustr where 1=1 ";
            if (isAccountManager)
            {
                customerCodes = $"{customerCodes} AND sls_psn_code In (Select sman_code from Itgslspr where user_id='{EscapeLiteral(userID)}')";
            }
            if (isVerticalManager)
            {
                customerCodes = $"{customerCodes} AND business_type In (Select bus_type_code from Itgbusinesstype where manager_user_id='{EscapeLiteral(userID)}')";
            }

            DateTime now = DateTime.Now;
            var currentYear = FinancialYearStart(now);
            var fromDate = $"{currentYear}-07-01";
            var toDate = $"{(currentYear + 1)}-06-30";
            var query = $"select '' as BusName,EXTRACT(MONTH FROM doc_date) AS Month, count(*) as Qty from oxcconne where cust_code In ({customerCodes}) and doc_date between '{fromDate}' and '{toDate}' and oxcconne.doc_type = 'C' and doc_status != 'CAN' group by EXTRACT(MONTH FROM doc_date) order by count(*) desc";
            return _ctx.CustomerMonthlyConsignments.FromSqlRaw(query).ToList();
        }

        /// <summary>
        /// Counts customer issues by issue type description for last calendar month, limited to the
        /// selected customers. The description is returned through BusName and Month is always 0,
        /// so the CustomerMonthlyConsignment shape is reused.
        /// </summary>
        public List<CustomerMonthlyConsignment> GetGlobalCustomerDashboardDataForIssueType(string userID, bool isVerticalManager, bool isAccountManager)
        {
            string customerCodes = $"Select cust_code from Strcustr where 1=1 ";
            if (isAccountManager)
            {
                customerCodes = $"{customerCodes} AND sls_psn_code In (Select sman_code from Itgslspr where user_id='{EscapeLiteral(userID)}')";
            }
            if (isVerticalManager)
            {
                customerCodes = $"{customerCodes} AND business_type In (Select bus_type_code from Itgbusinesstype where manager_user_id='{EscapeLiteral(userID)}')";
            }

            // Example: on 2024-03-15, firstDate is 2024-03-01, previousMonth 2024-02-01 and
            // lastDay 2024-02-29. On a January date the window rolls back to December of the
            // previous year.
            DateTime currentDate = DateTime.Today;
            DateTime firstDate = new DateTime(currentDate.Year, currentDate.Month, 1);
            DateTime previousMonth = firstDate.AddMonths(-1);
            DateTime lastDay = firstDate.AddDays(-1);
            var fromDate = previousMonth.ToString("yyyy-MM-dd");
            // The time suffix makes the upper bound cover all of the last day, since add_time is
            // compared with time of day.
            var toDate = $"{lastDay.ToString("yyyy-MM-dd")} 23:59:59.999999";
            var query = $"select count(*) as Qty, description as BusName, 0 as Month from itgcustisu , itgcustissuetype where cust_code In ({customerCodes}) and add_time between '{fromDate}' and '{toDate}' and itgcustisu.issue_type=itgcustissuetype.code group by description order by count(*) desc";
            return _ctx.CustomerMonthlyConsignments.FromSqlRaw(query).ToList();
        }

        /// <summary>
        /// Counts issues by type for last calendar month, for every customer when custCode is null
        /// or empty, or for that one customer otherwise. The window is computed as in
        /// GetGlobalCustomerDashboardDataForIssueType.
        /// </summary>
        public List<CustomerMonthlyConsignment> GetCustomerDashboardDataForIssueType(string? custCode = null)
        {


            DateTime currentDate = DateTime.Today;
            DateTime firstDate = new DateTime(currentDate.Year, currentDate.Month, 1);
            DateTime previousMonth = firstDate.AddMonths(-1);
            DateTime lastDay = firstDate.AddDays(-1);
            var fromDate = previousMonth.ToString("yyyy-MM-dd");
            var toDate = $"{lastDay.ToString("yyyy-MM-dd")} 23:59:59.999999";
            string query = "";
            // The two queries differ only in the cust_code condition.
            if (string.IsNullOrEmpty(custCode))
            {
                query = $"select count(*) as Qty, description as BusName, 0 as Month from itgcustisu , itgcustissuetype where add_time between '{fromDate}' and '{toDate}' and itgcustisu.issue_type=itgcustissuetype.code group by description order by count(*) desc";
            }
            else
            {
                query = $"select count(*) as Qty, description as BusName, 0 as Month from itgcustisu , itgcustissuetype where cust_code='{EscapeLiteral(custCode)}' and add_time between '{fromDate}' and '{toDate}' and itgcustisu.issue_type=itgcustissuetype.code group by description order by count(*) desc";
            }

            


            return _ctx.CustomerMonthlyConsignments.FromSqlRaw(query).ToList();
        }

        /// <summary>
        /// Returns one row summing the balance of items due today or earlier for one customer.
        /// Amount is null when none match.
        /// </summary>
        public List<CustomerOutStandingOverdue> GetCustomerTotalAmountDue(string custCode)
        {
            string query = $"select sum(balance) as Amount from stropend where due_date <= current_date and cust_code ='{EscapeLiteral(custCode)}'";
            return _ctx.CustomerOutStandingOverdues.FromSqlRaw(query).ToList();
        }

        /// <summary>
        /// Returns one row summing orig_amount for one customer's invoices dated in the current
        /// July-to-June financial year.
        /// </summary>
        public List<CustomerOutStandingOverdue> GetCustomerTotalAmountSpent(string custCode)
        {

            DateTime now = DateTime.Now;
            var currentYear = FinancialYearStart(now);
            string fromDate = $"{currentYear}-07-01";
            string toDate = $"{(currentYear + 1)}-06-30";
            string query = $"select sum(orig_amount) as Amount from stropend where inv_date between '{fromDate}' and '{toDate}' and cust_code = '{EscapeLiteral(custCode)}'";
            return _ctx.CustomerOutStandingOverdues.FromSqlRaw(query).ToList();
        }

        /// <summary>
        /// Averages last_pay_date minus inv_date over fully paid items (balance 0) invoiced within
        /// the last year, giving one row for one customer.
        /// </summary>
        public List<CustomerOutStandingOverdue> GetCustomerAverageNoofDaysOfPayBill(string custCode)
        {
            string query = $"select avg(last_pay_date - inv_date) as Amount from stropend where cust_code = '{EscapeLiteral(custCode)}' and balance = 0 and inv_date > current_date - interval '1 year'";
            return _ctx.CustomerOutStandingOverdues.FromSqlRaw(query).ToList();
        }

        /// <summary>
        /// Counts one customer's non-cancelled 'C' documents per month number, using the calendar
        /// year in progress rather than a financial year.
        /// </summary>
        public List<CustomerMonthlyConsignment> GetCustomerConsignment(string custCode)
        {
            DateTime now = DateTime.Now;
            var currentYear = now.Year;
            string fromDate = $"{currentYear}-01-01";
            string toDate = $"{currentYear}-12-31";

            // The join to strcustr and the bus_name grouping keep one row per month for a single
            // customer. BusName itself is returned empty.
            string query = $"select '' as BusName, EXTRACT(MONTH FROM doc_date) AS Month, count(*) as Qty from oxcconne, strcustr where doc_date between '{fromDate}' and '{toDate}' and oxcconne.cust_code = '{EscapeLiteral(custCode)}' and oxcconne.cust_code = strcustr.cust_code and oxcconne.doc_type = 'C' and doc_status != 'CAN' group by strcustr.bus_name, EXTRACT(MONTH FROM doc_date) order by count(*) desc";
            return _ctx.CustomerMonthlyConsignments.FromSqlRaw(query).ToList();
        }

        /// <summary>
        /// Returns one row per listed customer, with the customer code in BusName and, in Qty, the
        /// average days between due_date and last_pay_date on paid items invoiced this financial
        /// year. Early payment gives a negative value.
        /// </summary>
        public List<CustomerMonthlyConsignment> GetGlobalActualPaymentPerformance(string custCodes)
        {
            DateTime now = DateTime.Now;
            var currentYear = FinancialYearStart(now);
            string fromDate = $"{currentYear}-07-01";
            string toDate = $"{(currentYear + 1)}-06-30";
            // date_part('day', ...) takes the day field of the timestamp difference. The average
            // is cast to DECIMAL(10,0), so fractional days are rounded away.
            string query = $"select cust_code as BusName,CAST(Avg(date_part('day',last_pay_date::timestamp - due_date::timestamp)) AS DECIMAL(10,0)) as Qty, 0 as Month from stropend where cust_code In ('{EscapeLiteralList(custCodes)}') and balance = 0 and inv_date between '{fromDate}' and '{toDate}' group by cust_code";
            return _ctx.CustomerMonthlyConsignments.FromSqlRaw(query).ToList();
        }

        /// <summary>
        /// Same paid-late measure for one customer, grouped by invoice month number over the
        /// trailing year.
        /// </summary>
        public List<CustomerMonthlyConsignment> GetCutomerActualPaymentPerformance(string custCode)
        {
            // The window is a year back from today, so the current month number can mix both
            // years. For example, on 2024-03-15 the March group holds invoices from 2023-03-16
            // onward and 2024-03-01 to 2024-03-15.
            string query = $"select '' as BusName,CAST(Avg(date_part('day',last_pay_date::timestamp - due_date::timestamp)) AS DECIMAL(10,0)) as Qty, EXTRACT(MONTH FROM inv_date) as Month from stropend where cust_code = '{EscapeLiteral(custCode)}' and balance = 0 and inv_date > current_date - interval '1 year' group by EXTRACT(MONTH FROM inv_date)";
            return _ctx.CustomerMonthlyConsignments.FromSqlRaw(query).ToList();
        }

        /// <summary>
        /// Returns the due_days of the customer's payment terms as Qty, for comparison with the
        /// actual figures above. No row comes back if the customer or its terms_code has no match.
        /// </summary>
        public List<CustomerMonthlyConsignment> GetCutomerAgreedPaymentPerformance(string custCode)
        {
            string query = $"Select '' as BusName, due_days as Qty, 0 as Month from Strtermr, Strcustr where Strtermr.terms_code=Strcustr.terms_code and Strcustr.cust_code = '{EscapeLiteral(custCode)}'";
            return _ctx.CustomerMonthlyConsignments.FromSqlRaw(query).ToList();
        }

        /// <summary>
        /// Counts customers never met or whose last_meet_date plus their engagement_cycle interval
        /// has passed. Because the interval is added with AND conditions after the bracketed WHERE,
        /// the manager filters narrow the count further.
        /// </summary>
        public List<CustomerCount> GetGlobalCustomerList_MeetingOverDue(string userID, bool isVerticalManager, bool isAccountManager)
        {
            // The interval is 15 days for 'Bi-Monthly', 1 month for 'Monthly', 3 months for
            // 'Quarterly' and 1 year for 'Annually'. Any other cycle makes the CASE null, so the
            // comparison is not true and a customer with a meeting date is not counted.
            string query = $"Select count(cust_code) from Strcustr where (last_meet_date is null or (last_meet_date is not null and current_date>(last_meet_date + Case when engagement_cycle='Bi-Monthly' then (INTERVAL '15 days') when engagement_cycle='Monthly' then (INTERVAL '1 month') when engagement_cycle='Quarterly' then (INTERVAL '3 months') when engagement_cycle='Annually' then (INTERVAL '1 year') end))) ";
            if (isAccountManager)
            {
                query = $"{query} AND sls_psn_code In (Select sman_code from Itgslspr where user_id='{EscapeLiteral(userID)}')";
            }
            if (isVerticalManager)
            {
                query = $"{query} AND business_type In (Select bus_type_code from Itgbusinesstype where manager_user_id='{EscapeLiteral(userID)}')";
            }
            return _ctx.CustomerCounts.FromSqlRaw(query).ToList();
        }

        /// <summary>
        /// Counts Itgcustisu issues with status 'OPE' whose customer exists in Strcustr, optionally
        /// limited by the user's salesperson or business-type links.
        /// </summary>
        public List<CustomerCount> GetGlobalCustomerList_OpenIssues(string userID, bool isVerticalManager, bool isAccountManager)
        {
            //Query to get all data for open issues
            string query = $"Select count(id) from Strcustr, Itgcustisu where Itgcustisu.cust_code=Strcustr.cust_code and status='OPE' ";
            if (isAccountManager)
            {
                query = $"{query} AND sls_psn_code In (Select sman_code from Itgslspr where user_id='{EscapeLiteral(userID)}')";
            }
            if (isVerticalManager)
            {
                query = $"{query} AND business_type In (Select bus_type_code from Itgbusinesstype where manager_user_id='{EscapeLiteral(userID)}')";
            }
            return _ctx.CustomerCounts.FromSqlRaw(query).ToList();
        }

        /// <summary>
        /// Counts issues added between weekStart and weekEnd, inclusive, with the same customer
        /// filters as GetGlobalCustomerList_OpenIssues. Unlike the rest of the class, all three
        /// values are passed as FromSqlRaw parameters.
        /// </summary>
        public List<CustomerCount> GetGlobalCustomerList_LastWeekIssues(string userID, bool isVerticalManager, bool isAccountManager, LocalDateTime weekStart, LocalDateTime weekEnd)
        {
            // Issues added from weekStart to weekEnd, for the same customers as the open issues.
            string query = "Select count(id) from Strcustr, Itgcustisu where Itgcustisu.cust_code=Strcustr.cust_code and add_time >= {0} and add_time <= {1} ";
            if (isAccountManager)
            {
                // The doubled braces in this interpolated string produce a literal {2}, which
                // FromSqlRaw binds to userID. A single brace would instead interpolate the number
                // 2 into the SQL. Both filters share the same placeholder.
                query = $"{query} AND sls_psn_code In (Select sman_code from Itgslspr where user_id={{2}})";
            }
            if (isVerticalManager)
            {
                query = $"{query} AND business_type In (Select bus_type_code from Itgbusinesstype where manager_user_id={{2}})";
            }
            // The arguments map to {0}, {1} and {2} in order, so their order must match the
            // placeholders.
            return _ctx.CustomerCounts.FromSqlRaw(query, weekStart, weekEnd, userID).ToList();
        }

        /// <summary>
        /// Counts Crmactivity rows with recordtype 3 and status 1. Either manager flag limits the
        /// count to rows whose ownerrecno equals the user ID. With both flags false, all such rows
        /// are counted.
        /// </summary>
        public List<CustomerCount> GetGlobalCustomerList_OpenTask(string userID, bool isVerticalManager, bool isAccountManager)
        {
            string query = $"Select count(recno)  from Crmactivity where recordtype=3 and status=1 ";

            if(isVerticalManager || isAccountManager)
            {
                query = $"{query} and ownerrecno='{EscapeLiteral(userID)}'";
            }
            return _ctx.CustomerCounts.FromSqlRaw(query).ToList();

        }

        /// <summary>
        /// Same count as GetGlobalCustomerList_OpenTask, restricted to rows whose duedate is before
        /// today.
        /// </summary>
        public List<CustomerCount> GetGlobalCustomerList_OverDueTask(string userID, bool isVerticalManager, bool isAccountManager)
        {
            string query = $"Select count(recno)  from Crmactivity where recordtype=3 and status=1 and duedate<CURRENT_DATE ";

            if (isVerticalManager || isAccountManager)
            {
                query = $"{query} and ownerrecno='{EscapeLiteral(userID)}'";
            }
            return _ctx.CustomerCounts.FromSqlRaw(query).ToList();

        }
    }
}
