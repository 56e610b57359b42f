/*
 * Reads and writes customer category rows through one injected EF Core context. Listing goes
 * through GetQueryCriterion, which builds a filtered and ordered query. GetListEnvelope counts and
 * pages that query, while GetList only pages it. GetDropdownList instead loads every row with a
 * non-null code through raw SQL. Create, Update and DeleteCustomerCategory each open their own
 * transaction on the shared context, commit after saving and roll back on an error before
 * rethrowing.
 */
using DAOTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using DAOTier.Exceptions;
namespace DAOTeir.Repository
{

    public class ItgcustCategoryRepository
    {
        /// <summary>
        /// Context passed in by the caller; every query and transaction in this class runs on it.
        /// </summary>
        private localdbContext _ctx;
        public ItgcustCategoryRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public ItgcustCategoryListEnvelope GetListEnvelope(ItgcustCategoryListHelper listHelper)
        {
            var queryCreterai = GetQueryCriterion(listHelper);
            // Counting before paging gives the total of all matching rows rather than the page
            // size, at the cost of a second query.
            int count = queryCreterai.Count();
            var list = queryCreterai.ToPageList(listHelper.pageNumber, listHelper.pageSize);
            return new ItgcustCategoryListEnvelope(count, list);
        }

        public List<Itgcustcategory> GetList(ItgcustCategoryListHelper listHelper)
        {
            var queryCreterai = GetQueryCriterion(listHelper);

            return queryCreterai.ToPageList(listHelper.pageNumber, listHelper.pageSize);
        }
        private IQueryable<Itgcustcategory> GetQueryCriterion(ItgcustCategoryListHelper listHelper)
        {
            var _query = _ctx.Itgcustcategories as IQueryable<Itgcustcategory>;

            // Starts from an always-true predicate so each optional filter can be ANDed on; with
            // no filter set, every row matches.
            var predicate = PredicateBuilder.True<Itgcustcategory>();

            if (!string.IsNullOrEmpty(listHelper.categoryCode))
            {
                predicate = predicate.And
                    (p => p.CategoryCode.Equals(listHelper.categoryCode));
            }

            if (!string.IsNullOrEmpty(listHelper.quickSearch))
            {
                // Both sides are lower-cased, so the quick search is a case-insensitive prefix
                // match: "ab" matches the codes "AB" and "Abc".
                predicate = predicate.And
                    (p => p.CategoryCode.ToLower().Equals(listHelper.quickSearch.ToLower())
                    || p.CategoryCode.ToLower().StartsWith(listHelper.quickSearch.ToLower()));
            }
           
            // With no order parameter the rows sort by CategoryCode, so paging still has a fixed
            // order.
            _query = _query.Where(predicate)
                .OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "CategoryCode" : listHelper.orderByParam, listHelper.isSortOrderDescending);
            return _query;
        }


        //Get By Id
        public Itgcustcategory Get(string categoryCode)
        {
            // Returns null when no row has the code; the row found is tracked by the context.
            var ItgcustCategoryCode = _ctx.Itgcustcategories
                     .FirstOrDefault(x => x.CategoryCode == categoryCode);
            return ItgcustCategoryCode;
        }

        //Create The Cusromer Category 
        public void Create(Itgcustcategory ItgcustCategory)
        {    //checking dupicate code present 
            // The lookup runs before the transaction and uses AsNoTracking, so the found row is
            // not attached to the context; a match throws a plain Exception rather than
            // ErrorMessageException.
            var code = _ctx.Itgcustcategories.AsNoTracking().FirstOrDefault(x => x.CategoryCode.Equals(ItgcustCategory.CategoryCode));
            if (code != null)
            {
                throw new Exception("Problem while creating Customer Category");
            }
            using (IDbContextTransaction transaction = _ctx.Database.BeginTransaction())
            {
                try
                {     //checking duplicede code
                    if (code == null)
                    {
                        _ctx.Itgcustcategories.Add(ItgcustCategory);
                    }
                    _ctx.SaveChanges();
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    // The rewrapped exception carries only the inner message, so the original
                    // exception type and stack trace are lost to the caller.
                    throw new ErrorMessageException(string.Format("Problem while creating Customer Category. Error: {0}", ex.Message));

                }
            }
        }



        //Update The Category with given details
        public void Update(Itgcustcategory ItgcustCategory)
        {
            using (IDbContextTransaction transaction = _ctx.Database.BeginTransaction())
            {
                try
                {

                    // Update marks every property of the passed entity as modified, so all columns
                    // are written, not only the changed ones.
                    _ctx.Itgcustcategories.Update(ItgcustCategory);
                    _ctx.SaveChanges();
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    throw new ErrorMessageException(string.Format("Problem while Editing Customer Category. Error: {0}", ex.Message));
                }
            }
        }


        public ItgcustCategoryListEnvelope GetDropdownList()
        {

            // Only three columns are selected, yet the rows are materialised as Itgcustcategory
            // entities; nothing is paged, so the envelope count is just the list length.
            var query = string.Format(@"SELECT category_code, description, vertical_manager FROM itgcustcategory WHERE category_code IS NOT NULL");


            var list = _ctx.Itgcustcategories.FromSqlRaw(query).ToList();

            return new ItgcustCategoryListEnvelope(list.Count, list);
        }


        public void DeleteCustomerCategory( string CategoryCode)
        {
            using (IDbContextTransaction transaction = _ctx.Database.BeginTransaction())
            {
                try
                {
                    string Query = @"DELETE FROM Itgcustcategory WHERE category_code = {0}";
                    // EF turns the {0} placeholder into a parameter; a null code is sent as an
                    // empty string, so only rows with an empty code would match.
                    _ctx.Database.ExecuteSqlRaw(Query, CategoryCode ?? string.Empty);
                    // The raw DELETE has already run; SaveChanges only flushes other pending
                    // tracked changes before the commit.
                    _ctx.SaveChanges();
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    throw new Exception($"Problem while Delete Customer Category  By it's dependents in DB: " + ex.StackTrace);

                }
            }
        }
    }
}
