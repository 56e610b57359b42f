/*
 * Serves Oxcadmfee rows as a filtered, sorted and paged list, plus an unpaged list for dropdowns.
 * GetListEnvelope builds a query from the list helper's filters, counts every match, then takes
 * one page, and wraps the count and the page in an envelope.
 */
using DAOTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using Microsoft.EntityFrameworkCore;

namespace DAOTeir.Repository
{
    public class OxcadmfeeRepository
    {
        private localdbContext _ctx;

        public OxcadmfeeRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public OxcadmfeeListEnvelope GetListEnvelope(OxcadmfeeListHelper listHelper)
        {
            var query = GetQueryCriterion(listHelper);
            // The count runs on the filtered query before paging, so totalItems is the full number
            // of matches, not the size of the page.
            int totalItems = query.Count();
            List<Oxcadmfee> pagedata = query.ToPageList(listHelper.pageNumber, listHelper.pageSize);

            return new OxcadmfeeListEnvelope(totalItems, pagedata);
        }

        private IQueryable<Oxcadmfee> GetQueryCriterion(OxcadmfeeListHelper listHelper)
        {
            IQueryable<Oxcadmfee> query = _ctx.Oxcadmfees;
            // Starts from an always-true predicate so that, with no filter set, every row matches;
            // each filter that is present is AND-ed on.
            var criteria = PredicateBuilder.True<Oxcadmfee>();
            // AdmfCode is matched exactly; the text filters below match as substrings, and an
            // empty string counts as no filter.
            if (listHelper.AdmfCode !=null )
            {
                criteria = criteria.And(p => p.AdmfCode== listHelper.AdmfCode);
            }
            if (!string.IsNullOrEmpty(listHelper.GlCode))
            {
                criteria = criteria.And(p => p.GlCode.Contains(listHelper.GlCode));
            }
            if (!string.IsNullOrEmpty(listHelper.DeptCode))
            {
                criteria = criteria.And(p => p.DeptCode.Contains(listHelper.DeptCode));
            }
            if (!string.IsNullOrEmpty(listHelper.Description))
            {
                criteria = criteria.And(p => p.Description.Contains(listHelper.Description));
            }
            if (!string.IsNullOrEmpty(listHelper.Comments))
            {
                criteria = criteria.And(p => p.Comments.Contains(listHelper.Comments));
            }

            query = query.Where(criteria);
            // Sorts by the property named in orderByParam, falling back to AdmfCode when it is
            // empty, in the direction given by isSortOrderDescending.
            query = query.OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "AdmfCode" : listHelper.orderByParam, listHelper.isSortOrderDescending);
            return query;
        }

        public OxcadmfeeListEnvelope GetDropdownList()
        {
            // Rows with a null admf_code are left out; the envelope's count is simply the list
            // length, since nothing is paged here.
            string sql = $"SELECT admf_code, gl_code, dept_code, description, comments FROM oxcadmfee WHERE admf_code IS NOT NULL";
            List<Oxcadmfee> stationTypes = _ctx.Oxcadmfees.
                FromSqlRaw<Oxcadmfee>(sql).ToList();
            return new OxcadmfeeListEnvelope(stationTypes.Count, stationTypes);
        }


    }
}
