/*
 * Reads, filters, pages and changes deal records through an Entity Framework context, mixing LINQ
 * queries with raw SQL statements. The list methods all start from the filtered, sorted query
 * built by GetQueryCriterion and page it. Two of them then fill display names for customer, lead,
 * contact and owner by matching each deal against whole lookup tables loaded into memory. Writes
 * go either through the tracked entity (Create, Update) or through raw UPDATE and DELETE
 * statements. Mass delete and mass update first reduce the comma separated record numbers to
 * numeric entries, and mass update logs a timeline entry for each changed deal before it writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.EntityFrameworkCore;

using NodaTime;
using DAOTeir.Framework.Utils;
using DAOTeir.ListHelpers;
using DAOTeir.ListEnvelopes;
using EntityModel.Models;

namespace DAOTeir.Repository
{
    /// <summary>
    /// Repository for Deal data object to do CRUD Operation
    /// </summary>
    public class DealRepository
    {
        /// <summary>
        /// Db Context
        /// </summary>
        private readonly localdbContext _ctx;

        /// <summary>
        /// Initializes a new instance of the DealRepository.cs
        /// </summary>
        /// <param name="ctx"></param>
        public DealRepository(localdbContext ctx)
        {
            // The same context is handed to the timeline log and deal stage repositories created
            // in the mass update, so their work goes through this context as well.
            _ctx = ctx;
        }

        #region Gets

        /// <summary>
        /// Get all List without Connections link
        /// </summary>
        /// <param name="listHelper">DealListHelper</param>
        /// <returns>List</returns>


        public DealGridListEnvelope GetGridListEnvelope(DealListHelper listHelper)
        {
            // The count runs on the filtered query before paging, so rCount is the number of all
            // matching deals, not the number of rows on the page.
            IQueryable<Deal> query = GetQueryCriterion(listHelper);

            //Alternative for better speed. since cannot do 2 left join, do 2 separate first and relate by foreach so need time for data extraction
            //First separate query
            int rCount = query.Count();
            // Only the deals of the requested page are loaded and get names filled below.
            List<Deal> data = query.ToPageList(listHelper.pageNumber, listHelper.pageSize);

            // Each lookup table is read in full once per call. The matching then happens in memory
            // for each deal on the page, so the cost grows with the size of these tables rather
            // than with the page size.
            var leadAccountName = _ctx.Leads.ToList();
            var contactAccountName = _ctx.Contacts.ToList();
            var customerAccountName = _ctx.Strcustrs.ToList();
            var dealOwnerName = _ctx.Itgslsprs.ToList();
            // For each deal, each lookup takes the first matching row. When nothing matches, that
            // name property is left as it was.
            foreach (var deal in data)
            {
                //ASSIGN CUSTOMER ACCOUNT
                var customerAccount = customerAccountName.Where(x=>x.CustCode == deal.CustCode).FirstOrDefault();
                if(customerAccount != null)
                {
                    deal.customerName = customerAccount.BusName;
                }
                //ASSIGN LEAD NAME
                var leadAccount = leadAccountName.Where(x => x.Recno ==deal.Leadrecno).FirstOrDefault();
                if(leadAccount != null)
                {
                    deal.leadByName = leadAccount.leadName;
                }
                //ASSIGN CONTACT NAME
                var contact = contactAccountName.Where(x => x.Recno == deal.Contactrecno).FirstOrDefault();
                if (contact != null)
                {
                    deal.contactName = contact.name;
                }
                //ASSIGN DEAL OWNER NAME
                var dealOwner = dealOwnerName.Where(x => x.SmanCode == deal.Dealownerrecno?.ToString()).FirstOrDefault();
                if (dealOwner != null)
                {
                    deal.dealOwnerName = dealOwner.SmanName;
                }
                        
            }

            // The envelope pairs the total count from before paging with the rows of the current
            // page.
            return new DealGridListEnvelope(rCount, data);
        }

        /// <summary>
        /// Same filter, order and paging as the grid list, but with no total count and no name
        /// lookup.
        /// </summary>
        public List<Deal> GetList(DealListHelper listHelper)
        {
            IQueryable<Deal> query = GetQueryCriterion(listHelper);

            List<Deal> data = query.ToPageList(listHelper.pageNumber, listHelper.pageSize);

            return data;
        }

        /// <summary>
        /// Get by Primary key
        /// </summary>
        /// <param name="recNo">PK</param>
        /// <returns>Deal</returns>
        public Deal GetByRecNo(long? recNo)
        {
            // Returns null when no deal has this record number. A null recNo is compared as is.
            return _ctx.Deals
                .Where(x => x.Recno == recNo)
                .FirstOrDefault();
        }

        /// <summary>
        /// Get by Primary key
        /// </summary>
        /// <param name="recNo">PK</param>
        /// <returns>Deal</returns>
        public Deal GetViewByRecNo(long? recNo)
        {
            // Runs the same query as GetByRecNo against the Deals set.
            return _ctx.Deals
                .Where(x => x.Recno == recNo)
                .FirstOrDefault();

        }

        /// <summary>
        /// Get list by LeadRecNo
        /// </summary>
        /// <param name="listHelper">DealListHelper</param>
        /// <returns>List</returns>
        public List<Deal> GetListByLeadRecNo(DealListHelper listHelper)
        {
            // The filter comes entirely from listHelper, as in the other list methods. The lookups
            // differ from the grid list: each is skipped for an empty customer code, a
            // non-positive lead or contact number, or a null owner, and the lead name is taken
            // from Title.
            IQueryable<Deal> query = GetQueryCriterion(listHelper);

            //Alternative for better speed. since cannot do 2 left join, do 2 separate first and relate by foreach so need time for data extraction
            //First separate query
            int rCount = query.Count();
            List<Deal> data = query.ToPageList(listHelper.pageNumber, listHelper.pageSize);

            var customerAccountName = _ctx.Strcustrs.ToList();
            var leadAccountName = _ctx.Leads.ToList();
            var dealOwnerName = _ctx.Itgslsprs.ToList();
            var contactAccountName = _ctx.Contacts.ToList();
            foreach (var deal in data)
            {
                //ASSIGN CUSTOMER ACCOUNT
                if (!string.IsNullOrEmpty(deal.CustCode))
                {
                    var customerAccount = customerAccountName.Where(x => x.CustCode == deal.CustCode).FirstOrDefault();
                    if (customerAccount != null)
                    {
                        deal.customerName = customerAccount.BusName;
                    }
                }

                //ASSIGN LEAD NAME
                if (deal.Leadrecno > 0)
                {
                    var leadAccount = leadAccountName.Where(x => x.Recno == deal.Leadrecno).FirstOrDefault();
                    if (leadAccount != null)
                    {
                        deal.leadByName = leadAccount.Title;
                    }
                }

                //ASSIGN DEAL OWNER NAME
                if (deal.Dealownerrecno != null)
                {
                    var dealOwner = dealOwnerName.Where(x => x.SmanCode == deal.Dealownerrecno.ToString()).FirstOrDefault();
                    if (dealOwner != null)
                    {
                        deal.dealOwnerName = dealOwner.SmanName;
                    }
                }

                //ASSIGN CONTACT NAME
                if (deal.Contactrecno > 0)
                {
                    var contact = contactAccountName.Where(x => x.Recno == deal.Contactrecno).FirstOrDefault();
                    if (contact != null)
                    {
                        deal.contactName = contact.name;
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Update deal
        /// </summary>
        /// <param name="loginRecNo">loginRecNo</param>
        /// <param name="dealRecNo">dealRecno</param>
        /// <param name="stageType"></param>
        /// <param name="probabilityPercentage"></param>
        /// <param name="expectedRevenue"></param>
        /// <param name="amount"></param>
        /// <param name="closingDate"></param>
        public void UpdateDealByDealRecNo(long loginRecNo, long dealRecNo, int stageType, int probabilityPercentage, float expectedRevenue, float amount, LocalDateTime closingDate)
        {
            // The closing date is turned into text with LocalDateTime's default ToString and then
            // placed in quotes inside the statement.
            String closingDateTimeStr;
            closingDateTimeStr = closingDate.ToString();

            string sql;

            // Placeholders: {0} is the deal record number, {1} to {4} are stage, probability,
            // expected revenue and amount, {5} is the quoted date and {6} is the login number. All
            // values are formatted into the SQL text, and lastUpdatedDate comes from the
            // database's now().
            sql = string.Format(@"UPDATE Deal SET stage={1},probabilityPercentage={2}, expectedRevenue={3}, amount={4}, closingDate='{5}', lastUpdatedDate=now(), modifiedByRecNo={6} WHERE recNo={0}",
                                    dealRecNo, stageType, probabilityPercentage, expectedRevenue, amount, closingDateTimeStr, loginRecNo);

            // ExecuteSqlRaw runs the statement at once. SaveChanges afterwards only writes changes
            // that are already tracked in the context.
            _ctx.Database.ExecuteSqlRaw(sql);
            _ctx.SaveChanges();



        }


        /// <summary>
        /// On DealOwner Change
        /// </summary>
        /// <param name="recNo">recNo</param>
        /// <param name="dealOwnerRecNo">dealOwnerRecNo</param>
        public void onChangeDealOwner(long recNo, string dealOwnerRecNo)
        {
            string sql;

            // Here {0} and {1} are passed as arguments to ExecuteSqlRaw, which sends them as
            // database parameters instead of formatting them into the text.
            sql = @"UPDATE Deal SET dealOwnerRecNo={1} WHERE recNo={0}";
            _ctx.Database.ExecuteSqlRaw(sql, recNo, dealOwnerRecNo);
            _ctx.SaveChanges();

        }

        /// <summary>
        /// Change NotesOrderBy
        /// </summary>
        /// <param name="recNo">recNo</param>
        /// <param name="notesOrderBy">notesOrderBy</param>
        public void ChangeNotesOrderByByDealRecNo(long recNo, string notesOrderBy)
        {
            string sql;

            // Same parameter pattern as the owner change: the record number goes in as {0} and the
            // new notes order as {1}.
            sql = @"UPDATE Deal SET notesOrderBy={1} WHERE recNo={0}";
            _ctx.Database.ExecuteSqlRaw(sql, recNo, notesOrderBy);
            _ctx.SaveChanges();

        }

        /// <summary>
        /// Delete Selected Deal
        /// </summary>
        /// <param name="dealSelectedRecNos"></param>
        public void DealDeleteByDealRecNos(string dealSelectedRecNos)
        {
            string sql;
            // Entries that do not parse as a whole number are dropped, so "3, 7,x" becomes "3,7"
            // before it is placed inside IN ( ).
            dealSelectedRecNos = ToRecNoList(dealSelectedRecNos);

            // Dependent rows are deleted first: notes, note attachments, attachments, activities
            // and timeline entries. The Deal rows themselves are deleted last.
            sql = string.Format(@"DELETE FROM DealNotes WHERE dealRecNo in ({0})", dealSelectedRecNos);
            _ctx.Database.ExecuteSqlRaw(sql);
            _ctx.SaveChanges();

            sql = string.Format(@"DELETE FROM DealNotesAttachment WHERE dealRecNo in ({0})", dealSelectedRecNos);
            _ctx.Database.ExecuteSqlRaw(sql);
            _ctx.SaveChanges();

            sql = string.Format(@"DELETE FROM DealAttachment WHERE dealRecNo in ({0})", dealSelectedRecNos);
            _ctx.Database.ExecuteSqlRaw(sql);
            _ctx.SaveChanges();

            sql = string.Format(@"DELETE FROM CrmActivity WHERE dealRecNo in ({0})", dealSelectedRecNos);
            _ctx.Database.ExecuteSqlRaw(sql);
            _ctx.SaveChanges();

            // Timeline rows are keyed by masterRecNo rather than dealRecNo, and only record types
            // 1, 2, 4, 5 and 6 are removed for these numbers.
            sql = string.Format(@"DELETE FROM CrmTimeLineLog WHERE masterRecNo in ({0}) and recordType in (1,2,4,5,6) ", dealSelectedRecNos);
            _ctx.Database.ExecuteSqlRaw(sql);
            _ctx.SaveChanges();

            sql = string.Format(@"DELETE FROM Deal WHERE recNo in ({0})", dealSelectedRecNos);
            _ctx.Database.ExecuteSqlRaw(sql);
            _ctx.SaveChanges();

        }


        /// <summary>
        /// Mass Update for Selected Deal
        /// </summary>
        /// <param name="loginRecNo"></param>
        /// <param name="dealSelectedRecNos"></param>
        /// <param name="selectedFieldName"></param>
        /// <param name="selectedFieldValue"></param>
        public void DealMassUpdateByDealRecNos(long loginRecNo, string dealSelectedRecNos, string selectedFieldName, string selectedFieldValue)
        {
            string sql;
            string selectedBackCommand;
            // The field name is written straight into the SQL as a column name, so only letters,
            // digits and underscores are accepted. For example, "amount" passes, while "amount;x"
            // throws before anything is read or written.
            if (!IsSqlIdentifier(selectedFieldName))
            {
                throw new ArgumentException("Invalid field name.", nameof(selectedFieldName));
            }
            dealSelectedRecNos = ToRecNoList(dealSelectedRecNos);
            // The current rows are read from DealListView into Deal objects. This gives the old
            // values, and names such as stageName, used in the log text.
            sql = string.Format(@"SELECT * FROM DealListView WHERE recNo IN ({0})", dealSelectedRecNos);

            var dealCollection = _ctx.Deals.FromSqlRaw(sql).ToList();
            //Create crm activity
            if (dealCollection != null && dealCollection.Count > 0)
            {
                // For each deal, only the branch that matches selectedFieldName runs. It compares
                // the old value with the new one and, if they differ, builds an HTML line with
                // both values in bold.
                foreach (Deal d in dealCollection)
                {
                    string activityDescrip = null;

                    if (selectedFieldName == "dealName")
                    {
                        if (d.Dealname != selectedFieldValue)
                            activityDescrip = activityDescrip == null ? "Deal Name was updated from <b>" + d.Dealname + "</b> to <b>" + selectedFieldValue + "</b>" :
                                                activityDescrip + "<br/>Deal Name was updated from <b>" + d.Dealname + "</b> to <b>" + selectedFieldValue + "</b>";
                    };
                    if (selectedFieldName == "amount")
                    {
                        if (d.Amount != (float)Convert.ToDouble(selectedFieldValue))
                            activityDescrip = activityDescrip == null ? "Amount was updated from <b>" + d.Amount.ToString() + "</b> to <b>" + selectedFieldValue + "</b>" :
                                                activityDescrip + "<br/>Amount was updated from <b>" + d.Amount.ToString() + "</b> to <b>" + selectedFieldValue + "</b>";
                    };
                    if (selectedFieldName == "nextStep")
                    {
                        if (d.Nextstep != selectedFieldValue)
                            activityDescrip = activityDescrip == null ? "Next Step was updated from <b>" + d.Nextstep + "</b> to <b>" + selectedFieldValue + "</b>" :
                                                activityDescrip + "<br/>Next Step was updated from <b>" + d.Nextstep + "</b> to <b>" + selectedFieldValue + "</b>";
                    };
                    if (selectedFieldName == "closingDate")
                    {
                        // The text is parsed with Convert.ToDateTime using the current culture and
                        // turned into a LocalDateTime for the comparison. The log shows the parsed
                        // DateTime, not the raw text.
                        if (d.Closingdate != LocalDateTime.FromDateTime(Convert.ToDateTime(selectedFieldValue)))
                            activityDescrip = activityDescrip == null ? "Closing Date was updated from <b>" + d.Closingdate.ToString() + "</b> to <b>" + Convert.ToDateTime(selectedFieldValue).ToString() + "</b>" :
                                                activityDescrip + "<br/>Closing Date was updated from <b>" + d.Closingdate.ToString() + "</b> to <b>" + Convert.ToDateTime(selectedFieldValue).ToString() + "</b>";
                    };
                    if (selectedFieldName == "stage")
                    {
                        // Stage, source and status values are parsed as Int16. The display name of
                        // the new value comes from the Deal's own view methods, and the old name
                        // comes from the row read from the view.
                        if (d.Stage != Convert.ToInt16(selectedFieldValue))
                            activityDescrip = activityDescrip == null ? "Stage was updated from <b>" + d.stageName + "</b> to <b>" + d.viewStageName(Convert.ToInt16(selectedFieldValue)) + "</b>" :
                                                activityDescrip + "<br/>Stage was updated from <b>" + d.stageName + "</b> to <b>" + d.viewStageName(Convert.ToInt16(selectedFieldValue)) + "</b>";
                    };
                    if (selectedFieldName == "dealSource")
                    {
                        if (d.Dealsource != Convert.ToInt16(selectedFieldValue))
                            activityDescrip = activityDescrip == null ? "Deal Source was updated from <b>" + d.dealSourceName + "</b> to <b>" + d.viewDealSourceName(Convert.ToInt16(selectedFieldValue)) + "</b>" :
                                                activityDescrip + "<br/>Deal Source was updated from <b>" + d.dealSourceName + "</b> to <b>" + d.viewDealSourceName(Convert.ToInt16(selectedFieldValue)) + "</b>";
                    };
                    if (selectedFieldName == "dealStatus")
                    {
                        if (d.Dealstatus != Convert.ToInt16(selectedFieldValue))
                            activityDescrip = activityDescrip == null ? "Deal Status was updated from <b>" + d.dealStatusName + "</b> to <b>" + d.ViewdealStatusName(Convert.ToInt16(selectedFieldValue)) + "</b>" :
                                                activityDescrip + "<br/>Deal Status was updated from <b>" + d.dealStatusName + "</b> to <b>" + d.ViewdealStatusName(Convert.ToInt16(selectedFieldValue)) + "</b>";
                    };
                    // Only deals whose value actually changes get an entry. Each entry goes to the
                    // timeline log with recordType 1, inOut 2, an empty priority and no activity
                    // record number, credited to loginRecNo.
                    if (activityDescrip != null)
                    {
                        long masterRecNo = d.Recno;
                        string crmActivityType = null;
                        long crmActivityRecNo = 0;
                        string crmActivitySubject = null;
                        int recordType = 1;
                        int inOut = 2;
                        string crmActivityPriority = "";


                        new CrmtimelinelogRepository(_ctx).OnSavecrmactivityLog(masterRecNo,
                                                                                crmActivityType,
                                                                                crmActivityRecNo,
                                                                                crmActivitySubject,
                                                                                recordType,
                                                                                inOut,
                                                                                crmActivityPriority,
                                                                                loginRecNo,
                                                                                activityDescrip);
                    }
                }
            }

            //Create the correct command

            selectedBackCommand = $"{selectedFieldName}={{0}} WHERE recNo in ({dealSelectedRecNos})";
            // Values go to the column in its own type: PostgreSQL takes no text for a number or a date column.
            object[] sqlParameters = { selectedFieldName == "closingDate" ? LocalDateTime.FromDateTime(Convert.ToDateTime(selectedFieldValue)) : selectedFieldName == "dealSource" || selectedFieldName == "dealStatus" ? (object)Convert.ToInt32(selectedFieldValue) : selectedFieldValue };
            // Amount is written deal by deal because expectedRevenue is worked out from each
            // deal's own probability as the new amount divided by Probabilitypercentage. For
            // example, amount "500" and probability 50 give expectedRevenue 10.
            if (selectedFieldName == "amount")
            {
                if (dealCollection != null && dealCollection.Count > 0)
                {
                    double expectedRevenue = 0;
                    foreach (Deal dl in dealCollection)
                    {
                        expectedRevenue = Convert.ToDouble(selectedFieldValue) / Convert.ToDouble(dl.Probabilitypercentage);
                        // All three values, amount, expected revenue and record number, go in as
                        // parameters {0}, {1} and {2}. This replaces the shared command built
                        // above for this path only.
                        selectedBackCommand = $"{selectedFieldName}={{0}}, expectedRevenue={{1}} WHERE recNo={{2}}";
                        sqlParameters = new object[] { Convert.ToDouble(selectedFieldValue), expectedRevenue, dl.Recno };
                        _ctx.Database.ExecuteSqlRaw($"UPDATE Deal SET {selectedBackCommand}", sqlParameters);
                    }
                }
            }
            // A stage change is not written by an UPDATE here. Each deal is passed with the new
            // stage to DealStageRepository, using the same context.
            if (selectedFieldName == "stage")
            {
                if (dealCollection != null && dealCollection.Count > 0)
                {
                    foreach (Deal dl in dealCollection)
                    {
                        // The Int16 stage is parsed again for each deal from the same text.
                        new DealStageRepository(_ctx).SaveDealStageByDealRecNoWithoutTransaction(loginRecNo, dl, Convert.ToInt16(selectedFieldValue));
                    }
                }
            }

            //Do the mass update (an amount is written deal by deal above)
            if (selectedFieldName != "stage" && selectedFieldName != "amount")
            {
                // For all other fields, one statement updates every selected deal. The record
                // numbers come from the cleaned list in the text, and the value is passed as
                // parameter {0} in the type chosen above.
                sql = $"UPDATE Deal SET {selectedBackCommand}";
                _ctx.Database.ExecuteSqlRaw(sql, sqlParameters);
                _ctx.SaveChanges();
            }


        }


        #endregion

        #region Data Manipulation
        /// <summary>
        /// Create 
        /// </summary>
        /// <param name="deal">Deal</param>
        /// <returns>Deal</returns>
        public Deal Create(Deal deal)
        {
            // Both timestamps use the local clock of the server. The same instance is added, saved
            // and returned.
            deal.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
            deal.Lastupdateddate = LocalDateTime.FromDateTime(DateTime.Now);

            _ctx.Deals.Add(deal);
            _ctx.SaveChanges();

            return deal;
        }

        /// <summary>
        /// Update 
        /// </summary>
        /// <param name="deal">Deal</param>
        /// <returns>Deal</returns>
        public Deal Update(Deal deal)
        {
            // Update marks the whole entity as modified, so every mapped column is written from
            // the passed object, including Creationdate as the caller supplies it. Only
            // Lastupdateddate is set here.
            deal.Lastupdateddate = LocalDateTime.FromDateTime(DateTime.Now);

            _ctx.Deals.Update(deal);
            _ctx.SaveChanges();

            return deal;
        }

        #endregion

        #region 
        /// <summary>
        /// Get base query
        /// </summary>
        /// <param name="listHelper"></param>
        /// <returns></returns>
        private IQueryable<Deal> GetQueryCriterion(DealListHelper listHelper)
        {
            // Each criterion that is set adds a Where, so the filters combine with AND. Null or
            // empty criteria leave the query unchanged.
            IQueryable<Deal> query = _ctx.Deals;
            if (listHelper.custcode != null)
            {
                query = query.Where(x => x.CustCode == listHelper.custcode);
            }
            if (listHelper.Leadrecno.HasValue)
            {
                query = query.Where(x => x.Leadrecno == listHelper.Leadrecno);
            }
            if (listHelper.recNo.HasValue)
            {
                query = query.Where(x => x.Recno == listHelper.recNo);
            }
            if (listHelper.dealOwnerRecNo != null)
            {
                query = query.Where(x => x.Dealownerrecno == listHelper.dealOwnerRecNo);
            }
            //Filter by status
            if (listHelper.dealStatusList != null && listHelper.dealStatusList.Count > 0)
            {
                // The list is copied into an array so Contains can be turned into an IN test in
                // the database query.
                int[] dealStatusArray = listHelper.dealStatusList.ToArray();

                query = query
                          .Where(x => dealStatusArray.Contains(x.Dealstatus));
            }
            //Filter by stage
            if (!string.IsNullOrEmpty(listHelper.stage))
            {
                    // The stage text is split on commas and parsed, so "1,3" becomes [1, 3]. A
                    // part that is not an integer, such as "a" or an empty part in "1,,3", makes
                    // int.Parse throw.
                    int[] numbers = Array.ConvertAll(listHelper.stage.Split(','), int.Parse); 
                    query = query
                              .Where(x => numbers.Contains(x.Stage));
            }
            //Filter by NAME
            if (!string.IsNullOrEmpty(listHelper.dealName))
            {
                // The name filter keeps names that start with dealName, while quick search keeps
                // names containing the text. When both are set, both apply.
                query = query
                          .Where(x => x.Dealname.StartsWith(listHelper.dealName));
            }
            //Quick Search
            if (!string.IsNullOrEmpty(listHelper.quickSearch))
            {
                query = query
                          .Where(x => x.Dealname.Contains(listHelper.quickSearch));
            }

            // The sort column is given by name and defaults to "recNo" when none is set. The
            // direction comes from isSortOrderDescending.
            query = query.OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "recNo" : listHelper.orderByParam, listHelper.isSortOrderDescending, false);

            return query;
        }

        /// <summary>
        /// Keep only numeric record numbers of a comma separated list
        /// </summary>
        /// <param name="recNos"></param>
        /// <returns></returns>
        private static string ToRecNoList(string recNos)
        {
            // Null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(recNos))
            {
                return recNos;
            }

            // Each entry is trimmed and kept only if it parses as a long, so "12, 5 ,abc,7"
            // becomes "12,5,7". If no entry parses, the result is an empty string.
            return string.Join(",", recNos.Split(',')
                                          .Select(x => x.Trim())
                                          .Where(x => long.TryParse(x, out _)));
        }

        /// <summary>
        /// Check that a column name holds only letters, digits and underscores
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static bool IsSqlIdentifier(string name)
        {
            // Null or empty names fail. char.IsLetterOrDigit also accepts non-Latin letters, so a
            // name such as "é" passes.
            return !string.IsNullOrEmpty(name) && name.All(c => char.IsLetterOrDigit(c) || c == '_');
        }

        #endregion

    }
}
