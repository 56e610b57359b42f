/*
 * Reads and writes account-manager rows (Itgslspr) through the EF Core context passed to the
 * constructor. Both list methods go through GetQueryCriterion, which adds optional filters to an
 * always-true predicate and then sorts. Create and Update each run in their own transaction and
 * rethrow failures as ErrorMessageException. GetDropdownList and DeleteUser use raw SQL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAOTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using DAOTier.Exceptions;
using EntityModel.Models;
using Microsoft.EntityFrameworkCore;

namespace DAOTeir.Repository
{
    public class ItgslSprRepository
    {
        private localdbContext _ctx;
        public ItgslSprRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }
        public ItgslSprListEnvelope GetListEnvelope(ItgslSprListHelper listHelper)
        {
            var queryResult = GetQueryCriterion(listHelper);
            // The count runs on the filtered query before paging, so it is the total number of
            // matches, while the list holds only one page.
            var count = queryResult.Count();
            var queryList = queryResult.ToPageList(listHelper.pageNumber, listHelper.pageSize);
            return new ItgslSprListEnvelope(count, queryList);
        }

        public List<Itgslspr> GetList(ItgslSprListHelper listHelper)
        {
            var queryResult = GetQueryCriterion(listHelper);
            var queryList = queryResult.ToPageList(listHelper.pageNumber, listHelper.pageSize);
            return queryList;
        }

        private IQueryable<Itgslspr> GetQueryCriterion(ItgslSprListHelper listHelper)
        {
            IQueryable<Itgslspr> result = _ctx.Itgslsprs;
            // With no filters set, every row matches; each non-empty helper field narrows the
            // result with And, and null or empty fields are skipped.
            var condition = PredicateBuilder.True<Itgslspr>();
            if (!string.IsNullOrEmpty(listHelper.SmanCode))
                condition = condition.And(p => p.SmanCode.Equals(listHelper.SmanCode));
            if (!string.IsNullOrEmpty(listHelper.SmanName))
                condition = condition.And(p => p.SmanName.Contains(listHelper.SmanName));
            if(!string.IsNullOrEmpty(listHelper.SmanEmail))
                condition = condition.And(p => p.SmanEmail.Contains(listHelper.SmanEmail));
            if(!string.IsNullOrEmpty(listHelper.quickSearch)) 
                condition = condition.And(p => p.SmanCode.ToLower().Equals(listHelper.quickSearch.ToLower()) || p.SmanCode.ToLower().StartsWith(listHelper.quickSearch.ToLower()));

            // Sorts by SmanCode when no order field is given, and descending when
            // isSortOrderDescending is set.
            result = result.Where(condition).OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "SmanCode" : listHelper.orderByParam, listHelper.isSortOrderDescending);
            return result;
        }

        public Itgslspr Get(string SmanCode)
        {
            return _ctx.Itgslsprs.FirstOrDefault(x => x.SmanCode == SmanCode);
        }

        public void Create(Itgslspr itgslspr)
        {
            // if the acccm is existed with the same code create it will checked and issue the error message.
            var entity = _ctx.Itgslsprs.AsNoTracking().FirstOrDefault(x => x.SmanCode.Equals(itgslspr.SmanCode));

            if (entity != null)
            {
                throw new Exception("Problem while creating Account Manager");
            }
            // if the issue moved on, it will be saved successfully.
            using (var transaction = _ctx.Database.BeginTransaction())
            {
                try {
                    if (entity == null)
                    {
                        _ctx.Itgslsprs.Add(itgslspr);
                    }
                    _ctx.SaveChanges();
                    transaction.Commit();
                }
                catch (Exception ex) {
                    // Any failure during the save is rolled back and rethrown as
                    // ErrorMessageException carrying the original message.
                    transaction.Rollback();
                    throw new ErrorMessageException(string.Format("Problem while creating Account Manager. Error: {0}", ex.Message));
                }
            }

        }

        public void Update(Itgslspr itgslspr)
        {
            using (var transaction = _ctx.Database.BeginTransaction())
            {
                try {
                    // Update marks the whole entity as modified, so every mapped column is written
                    // from the object that was passed in.
                    _ctx.Itgslsprs.Update(itgslspr);
                    _ctx.SaveChanges();
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    throw new ErrorMessageException(string.Format("Problem while Editing Account Manager. Error: {0}", ex.Message));
                }
            }
        }

        public ItgslSprListEnvelope GetDropdownList() {
            string sql = string.Format(@"SELECT sman_code, sman_name,sman_email,user_id FROM itgslspr WHERE sman_code IS NOT NULL");
            // Returns every row with a non-null code, unpaged, so the envelope count equals the
            // list length.
            var queryList = _ctx.Itgslsprs.FromSqlRaw(sql).ToList();

            return new ItgslSprListEnvelope(queryList.Count, queryList);
        }

        public void DeleteUser(string userId) {
            using (var transaction = _ctx.Database.BeginTransaction())
            {
                try
                {
                    string sql = "DELETE FROM igxxusere WHERE user_id = {0}";
                    // The id goes to the database as a parameter, not as spliced text. A null id
                    // is sent as an empty string.
                    _ctx.Database.ExecuteSqlRaw(sql, userId ?? string.Empty);
                    _ctx.SaveChanges();
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // On failure the delete is rolled back, and the stack trace text is put into a
                    // plain Exception.
                    transaction.Rollback();
                    throw new Exception("Problem while Delete Account Manager  By it's dependents in DB: " + ex.StackTrace);
                }
            }
        }

    }
}
