/*
 * Reads and writes customer class rows through one injected EF Core context. GetQueryCriterion
 * combines the optional code, description and quick-search filters with the sort order into a
 * single query. GetListEnvelope counts and pages that query, while GetList returns only the page.
 * Create checks for an existing code first. Create, Update and DeleteCustomerClasses each wrap
 * their write in a transaction on the shared context, roll back on failure and rethrow.
 */
using DAOTier.Exceptions;
using DAOTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DAOTeir.Repository
{

    public class ItgCustClassRepository
    {
        /// <summary>
        /// Every query and transaction in this class runs on this caller-supplied context.
        /// </summary>
        private localdbContext _ctx;
        public ItgCustClassRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public ItgCustClassListEnvelope GetListEnvelope(ItgCustClassListHelper listHelper)
        {
            var queryCreterai = GetQueryCriterion(listHelper);
            // The count runs on the filtered query before paging, so it reports all matches, e.g.
            // 45 rows for a page size of 10.
            int count = queryCreterai.Count();
            var list = queryCreterai.ToPageList(listHelper.pageNumber, listHelper.pageSize);
            return new ItgCustClassListEnvelope(count, list);
        }
        private IQueryable<Itgcustclass> GetQueryCriterion(ItgCustClassListHelper listHelper)
        {
            var _query = _ctx.Itgcustclasses as IQueryable<Itgcustclass>;

            // An always-true starting predicate lets each filter below be ANDed on only when its
            // helper value is non-empty.
            var predicate = PredicateBuilder.True<Itgcustclass>();

            if (!string.IsNullOrEmpty(listHelper.ClassCode))
            {
                predicate = predicate.And
                    (p => p.ClassCode.Equals(listHelper.ClassCode));
            }

            if (!string.IsNullOrEmpty(listHelper.Description))
            {
                // Description must match exactly; unlike the quick search, it is not lower-cased.
                predicate = predicate.And
                    (p => p.Description.Equals(listHelper.Description));
            }

            if (!string.IsNullOrEmpty(listHelper.quickSearch))
            {
                // Lower-casing both sides makes this a case-insensitive prefix match, so "c1"
                // finds the codes "C1" and "C10".
                predicate = predicate.And
                    (p => p.ClassCode.ToLower().Equals(listHelper.quickSearch.ToLower())
                    || p.ClassCode.ToLower().StartsWith(listHelper.quickSearch.ToLower()));
            }

            // ClassCode is the default sort key when the helper gives no order parameter.
            _query = _query.Where(predicate)
                .OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "ClassCode" : listHelper.orderByParam, listHelper.isSortOrderDescending);
            return _query;
        }
        public List<Itgcustclass> GetList(ItgCustClassListHelper listHelper)
        {
            var queryCreterai = GetQueryCriterion(listHelper);

            return queryCreterai.ToPageList(listHelper.pageNumber, listHelper.pageSize);
        }

        //Get By Id
        public Itgcustclass Get(string ClassCode)
        {
            // Yields null when no class has this code.
            var ItgcustClassCode = _ctx.Itgcustclasses
                     .FirstOrDefault(x => x.ClassCode == ClassCode);
            return ItgcustClassCode;
        }
        //Create The Customer Class
        public void Create(Itgcustclass itgcustclass)
        {    //checking dupicate code present 
            // The duplicate check happens outside the transaction and without tracking; a match
            // throws a plain Exception, which is not wrapped in ErrorMessageException.
            var code = _ctx.Itgcustclasses.AsNoTracking().FirstOrDefault(x => x.ClassCode.Equals(itgcustclass.ClassCode));
            if (code != null)
            {
                throw new Exception("Code already exist try another");
            }
            using (IDbContextTransaction transaction = _ctx.Database.BeginTransaction())
            {
                try
                {     //checking duplicede code
                    if (code == null)
                    {
                        _ctx.Itgcustclasses.Add(itgcustclass);
                    }
                    _ctx.SaveChanges();
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    // Save failures are rolled back and rethrown with only the inner message text.
                    throw new ErrorMessageException(string.Format("Problem while creating Customer Classes. Error: {0}", ex.Message));

                }
            }
        }


        //Update The Class with given details
        public void Update(Itgcustclass itgcustclass)
        {
            using (IDbContextTransaction transaction = _ctx.Database.BeginTransaction())
            {
                try
                {
                    // Update attaches the entity as modified, so every column is overwritten with
                    // the values passed in.
                    _ctx.Itgcustclasses.Update(itgcustclass);
                    _ctx.SaveChanges();
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    throw new ErrorMessageException(string.Format("Problem while Editing Customer Classes. Error: {0}", ex.Message));
                }
            }
        }


        public void DeleteCustomerClasses(string ClassCode)
        {
            using (IDbContextTransaction transaction = _ctx.Database.BeginTransaction())
            {
                try
                {
                    string Query = @"DELETE FROM Itgcustclass WHERE class_code = {0}";
                    // The {0} placeholder becomes a database parameter; a null code is sent as an
                    // empty string.
                    _ctx.Database.ExecuteSqlRaw(Query, ClassCode ?? string.Empty);
                    // The DELETE executed immediately, so this SaveChanges only persists any other
                    // pending tracked changes.
                    _ctx.SaveChanges();
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    throw new Exception($"Problem while Delete Customer Class  By it's dependents in DB: " + ex.StackTrace);

                }
            }
        }

        public ItgCustClassListEnvelope GetDropdownList()
        {

            // Only class_code and description are selected; the result is not paged, so its count
            // equals the number of rows returned.
            var query = string.Format(@"SELECT class_code, description FROM itgcustclass WHERE class_code IS NOT NULL");

            var list = _ctx.Itgcustclasses.FromSqlRaw(query).ToList();

            return new ItgCustClassListEnvelope(list.Count, list);
        }
    }

}
