/*
 * Reads, writes and deletes CRM timeline log rows through one shared EF Core context. Grid and
 * list reads both pass through a common filter-and-sort query builder before paging. Delete and
 * the deal timeline lookup build raw SQL, and caller-supplied number lists first go through a
 * helper that rebuilds them from parsed integers. Every write calls SaveChanges itself, so each
 * call persists on its own.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using Microsoft.EntityFrameworkCore;
using DAOTeir.Framework.Utils;
using NodaTime;

namespace DAOTeir.Repository
{
    public class CrmtimelinelogRepository
    {
        private localdbContext _ctx;
        public CrmtimelinelogRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        /// <summary>
        /// The count is taken on the filtered, sorted query before paging, so the envelope holds
        /// the total of all matching rows and only one page of records.
        /// </summary>
        public CrmtimelinelogGridListEnvelope GetGridListEnvelope(CrmtimelinelogListHelper listHelper)
        {
            var query = GetQueryCriterion(listHelper);
            int numberOfFilteredItems = query.Count();
            List<Crmtimelinelog> records = query.ToPageList(listHelper.pageNumber, listHelper.pageSize);
            return new CrmtimelinelogGridListEnvelope(numberOfFilteredItems, records);
        }

        public List<Crmtimelinelog> GetList(CrmtimelinelogListHelper listHelper)
        {
            var query = GetQueryCriterion(listHelper);
            return query.ToPageList(listHelper.pageNumber, listHelper.pageSize);
        }

        /// <summary>
        /// Returns null when no row has that Recno, including when recNo is null.
        /// </summary>
        public Crmtimelinelog? GetByRecNo(long? recNo)
        {
            return _ctx.Crmtimelinelogs.FirstOrDefault(x => x.Recno == recNo);
        }
        /// <summary>
        /// Each argument is a comma-separated number list. Only rows matching all three lists are
        /// deleted, e.g. "7,8", "1", "2" removes rows whose subMasterRecNo is 7 or 8, recordType 1
        /// and actionType 2. The raw statement runs at once, apart from tracked changes.
        /// </summary>
        public void onDeleteActivityByRecNos(string recNoIn, string recordTypeIn, string actionTypeIn)
        {
            var sql = string.Format("DELETE FROM CrmTimeLineLog WHERE subMasterRecNo In ({0}) and recordType In ({1}) and actionType In ({2})", ToNumberList(recNoIn), ToNumberList(recordTypeIn), ToNumberList(actionTypeIn));
            this._ctx.Database.ExecuteSqlRaw(sql);
            this._ctx.SaveChanges();

        }

        /// <summary>
        /// With subMasterRecNo 0, rows are filtered by masterRecNo. Otherwise masterRecNo is
        /// ignored, and rows for the activity and its notes and attachments are returned. Results
        /// are newest first.
        /// </summary>
        public List<Crmtimelinelog> GetCrmTimeLineLogListByDealRecNo(long masterRecNo, long subMasterRecNo, string recordTypeIn)
        {
            recordTypeIn = ToNumberList(recordTypeIn);
            var sql = string.Format("masterRecNo={0} and recordType In ({1}) order by recNo desc", masterRecNo, recordTypeIn);
            if (subMasterRecNo != 0)
            {
                string recNos = subMasterRecNo.ToString();
                var noteList = _ctx.Dealnotes.Where(x => x.Activityrecno == subMasterRecNo).ToList();
                var attachmentList = _ctx.Dealattachments.Where(x => x.Activityrecno == subMasterRecNo).ToList();
                // For example, activity 12 with notes 40 and 41 and record types "1,2" gives
                // recNos "12,40,41" and record types "1,2,5".
                if (noteList != null && noteList.Count > 0)
                {
                    string comment = string.Join(",", noteList.Select(x => x.Recno));
                    recordTypeIn = recordTypeIn + ",5";
                    recNos += "," + comment;

                }
                if (attachmentList != null && attachmentList.Count > 0)
                {
                    string attach = string.Join(",", attachmentList.Select(x => x.Recno));
                    recordTypeIn = recordTypeIn + ",6";
                    recNos += "," + attach;
                }
                // The added note and attachment Recno values are numeric keys, so they are used
                // without going through ToNumberList.
                sql = string.Format("subMasterRecNo In ({0}) and recordType In ({1}) order by recNo desc", recNos, recordTypeIn);
            }
            var resultsFromSP = this._ctx.Crmtimelinelogs.FromSqlRaw($"SELECT * FROM CrmTimeLineLog WHERE {sql}").ToList();
            return resultsFromSP;
        }
        public void OnSavecrmactivityLog(long masterRecNo, string executiveId, long subMasterRecNo, string activityId, int recordType, int activityType, string summary, long activityRecNo, string remarks)
        {
            Crmtimelinelog crmTimeLineLog = new Crmtimelinelog
            {
                Masterrecno = masterRecNo,
                Mastername = null,
                Submasterrecno = subMasterRecNo,
                Submastername = activityId,
                Recordtype = recordType,
                Actiontype = activityType,
                Actiontypename = summary,
                Creationrecno = activityRecNo,
                Description = remarks,
            };

            Create(crmTimeLineLog);
        }



        /// <summary>
        /// Creationdate is always overwritten with the server's local clock time, replacing any
        /// value the caller set.
        /// </summary>
        public void Create(Crmtimelinelog crmTimeLineLog)
        {
            crmTimeLineLog.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
            this._ctx.Crmtimelinelogs.Add(crmTimeLineLog);
            this._ctx.SaveChanges();
        }
        public void Update(Crmtimelinelog crmTimeLineLog)
        {
            this._ctx.Crmtimelinelogs.Update(crmTimeLineLog);
            this._ctx.SaveChanges();
        }

        /// <summary>
        /// Each id filter applies only when its value is above zero, so null or 0 means no filter
        /// on that column. Sorting defaults to "recNo" when no order parameter is given.
        /// </summary>
        private IQueryable<Crmtimelinelog> GetQueryCriterion(CrmtimelinelogListHelper listHelper)
        {
            var query = _ctx.Crmtimelinelogs.AsQueryable();

            if (listHelper.recNo != null && listHelper.recNo > 0)
            {
                query = query.Where(x => x.Recno == listHelper.recNo);
            }

            if (listHelper.masterRecNo != null && listHelper.masterRecNo > 0)
            {
                query = query.Where(x => x.Masterrecno == listHelper.masterRecNo);
            }
            if (listHelper.subMasterRecNo != null && listHelper.subMasterRecNo > 0)
            {
                query = query.Where(x => x.Submasterrecno == listHelper.subMasterRecNo);
            }
            query = query.OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "recNo" : listHelper.orderByParam, listHelper.isSortOrderDescending);
            return query;
        }

        /// <summary>
        /// Null or empty input is returned unchanged. Otherwise each item is trimmed, blank items
        /// are dropped, and every remaining item must parse as a long. For example, " 3, 7,"
        /// becomes "3,7", while "3,x" throws ArgumentException.
        /// </summary>
        private static string ToNumberList(string values)
        {
            if (string.IsNullOrEmpty(values))
            {
                return values;
            }
            var numbers = values.Split(',')
                .Select(x => x.Trim())
                .Where(x => x.Length > 0)
                .Select(x => long.TryParse(x, NumberStyles.Integer, CultureInfo.InvariantCulture, out long number)
                    ? number.ToString(CultureInfo.InvariantCulture)
                    : throw new ArgumentException("Only numeric values are allowed.", nameof(values)));
            return string.Join(",", numbers);
        }

    }
}
