/*
 * Reads and writes business type rows through an Entity Framework context. GetQueryCriterion
 * builds the filtered, sorted query that GetListEnvelope and GetList page. The envelope path also
 * fills each row's userName from the user whose ID matches ManagerUserId. Create, Update and
 * DeleteBusinessType each open their own transaction, and GetDropdownList reads rows through a raw
 * SQL query.
 */
using System;
using Microsoft.EntityFrameworkCore;
using EntityModel.Models;
using System.Linq;
using DAOTeir.ListHelpers;
using DAOTeir.ListEnvelopes;
using DAOTeir.Framework.Utils;
using System.Collections.Generic;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore.Storage;
using NodaTime;
using DAOTier.Exceptions;


namespace DAOTeir.Repository
{
    public class ItgbusinesstypeRepository
    {

        #region CTOR

        private localdbContext _ctx;
        public ItgbusinesstypeRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        #endregion


        public ItgbusinesstypeListEnvelope GetListEnvelope(ItgbusinesstypeListHelper listHelper)
        {
            var queryablePlateLog = GetQueryCriterion(listHelper);
            // The count runs before paging, so the total covers all matching rows.
            var totalRecord = queryablePlateLog.Count();

            var plateLogs = queryablePlateLog.ToPageList(listHelper.pageNumber, listHelper.pageSize);

            // All users are read into memory once and then matched per row, so only one user query
            // runs whatever the page size. Rows with no matching manager keep userName unset.
            var lstUser = _ctx.Igxxuseres.ToList();
            foreach (var itgbusinesstype in plateLogs)
            {
                var igxxuser = lstUser.Where(x => x.UserId == itgbusinesstype.ManagerUserId).FirstOrDefault();
                if (igxxuser != null)
                {
                    itgbusinesstype.userName = igxxuser.UserName;
                }
            }

            return new ItgbusinesstypeListEnvelope(totalRecord, plateLogs);
        }

        public List<Itgbusinesstype> GetList(ItgbusinesstypeListHelper listHelper)
        {
            var queryablePlateLog = GetQueryCriterion(listHelper);

            return queryablePlateLog.ToPageList(listHelper.pageNumber, listHelper.pageSize);
        }

        private IQueryable<Itgbusinesstype> GetQueryCriterion(ItgbusinesstypeListHelper listHelper)
        {
            IQueryable<Itgbusinesstype> result = _ctx.Itgbusinesstypes;
            var params_ = PredicateBuilder.True<Itgbusinesstype>();

            if (!string.IsNullOrEmpty(listHelper.BusTypeCode))
                params_ = params_.And(p => p.BusTypeCode.Equals(listHelper.BusTypeCode));

            // Quick search keeps codes that start with the search text, ignoring case.
            if (!string.IsNullOrEmpty(listHelper.quickSearch))
            {
                params_ = params_.And(p => p.BusTypeCode.ToLower().Equals(listHelper.quickSearch.ToLower()) ||
                                           p.BusTypeCode.ToLower().StartsWith(listHelper.quickSearch.ToLower()));
            }

            // Without an orderByParam the list is sorted by BusTypeCode.
            result = result.Where(params_).OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "BusTypeCode" : listHelper.orderByParam, listHelper.isSortOrderDescending, false);

            return result;
        }


        public Itgbusinesstype Get(string busTypeCode)
        {
            // The result is tracked by the context, and it is null when no row has this code.
            return _ctx.Itgbusinesstypes.FirstOrDefault(x => x.BusTypeCode == busTypeCode);
        }

        public void Create(Itgbusinesstype Itgbusinesstype)
        {
            // A code that already exists raises a plain Exception before any transaction is
            // opened.
            var itgbusinesstype = _ctx.Itgbusinesstypes.AsNoTracking().FirstOrDefault(x => x.BusTypeCode.Equals(Itgbusinesstype.BusTypeCode));

            if (itgbusinesstype != null)
            {
                throw new Exception("Problem while creating Business Type");
            }

            // Unlike the user repository, this always begins a new transaction rather than joining
            // one already open on the context.
            using (var transaction = _ctx.Database.BeginTransaction())
            {
                try
                {
                    if (itgbusinesstype == null)
                    {
                        _ctx.Itgbusinesstypes.Add(Itgbusinesstype);
                    }

                    _ctx.SaveChanges();
                    transaction.Commit();

                }
                catch (Exception e)
                {
                    transaction.Rollback();
                    throw new ErrorMessageException(string.Format("Problem while creating Business Type. Error: {0}", e.Message));
                }
            }
        }


        public void Update(Itgbusinesstype Itgbusinesstype)
        {
            using (var transaction = _ctx.Database.BeginTransaction())
            {
                try
                {
                    // Update marks every property of the passed entity as modified, so the whole
                    // row is written from the passed object.
                    _ctx.Itgbusinesstypes.Update(Itgbusinesstype);
                    _ctx.SaveChanges();
                    transaction.Commit();
                }
                catch (Exception e)
                {
                    transaction.Rollback();
                    throw new ErrorMessageException(string.Format("Problem while Editing Business Type. Error: {0}", e.Message));
                }
            }

        }

        public ItgbusinesstypeListEnvelope GetDropdownList()
        {

            string sql = string.Format(@"SELECT bus_type_code, description, manager_user_id FROM itgbusinesstype WHERE bus_type_code IS NOT NULL");

            var item = _ctx.Itgbusinesstypes.FromSqlRaw(sql).ToList();

            // The total is the number of rows returned, since this list is not paged.
            ItgbusinesstypeListEnvelope _ = new ItgbusinesstypeListEnvelope(item.Count(), item);

            return _;
        }

        public void DeleteBusinessType(string busTypeCode)
        {
            using (var transaction = _ctx.Database.BeginTransaction())
            {
                try
                {
                    string rawSql = @"DELETE FROM Itgbusinesstype WHERE bus_type_code = {0}";

                    // The code is sent as a parameter rather than spliced into the SQL, and a null
                    // code is replaced by an empty string.
                    _ctx.Database.ExecuteSqlRaw(rawSql, busTypeCode ?? string.Empty);
                    _ctx.SaveChanges();
                    transaction.Commit();
                }
                catch (Exception e)
                {
                    transaction.Rollback();
                    // Failures are rethrown with the inner exception's stack trace in the message
                    // instead of its message text.
                    throw new Exception("Problem while Delete Vertical  By it's dependents in DB: " + e.StackTrace);
                }
            }
        }
    }
}
