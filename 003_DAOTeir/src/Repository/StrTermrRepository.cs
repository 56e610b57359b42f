/*
 * Provides query, lookup and save operations for Strtermr records over the injected
 * localdbContext. GetQueryCriterion turns each filled-in field of the list helper into a
 * condition, ANDs it onto one predicate, applies it, and then sorts by a named column.
 * GetListEnvelope and GetList page that same query. Create and Update call SaveChanges at once.
 * GetDropdownList reads through raw SQL and returns every row with a non-null terms code, unpaged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using EntityModel.Models;
using DAOTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using System.Linq.Expressions;

namespace DAOTeir.Repository
{
    public class StrTermrRepository
    {
        private localdbContext _ctx;
        public StrTermrRepository(localdbContext ctx)
        {
            this._ctx = ctx;
        }
        public StrtermrListEnvelope GetListEnvelope(StrTermrListHelper listHelper)
        {
            var publicclass = GetQueryCriterion(listHelper);
            // The count is taken before paging, so the envelope carries the total number of
            // matches alongside a single page.
            var count = publicclass.Count();
            List<Strtermr> src = publicclass.ToPageList(listHelper.pageNumber, listHelper.pageSize);
            return new StrtermrListEnvelope(count, src);
        }

        public List<Strtermr> GetList(StrTermrListHelper listHelper)
        {
            return GetQueryCriterion(listHelper).ToPageList(listHelper.pageNumber, listHelper.pageSize);
        }

        private IQueryable<Strtermr> GetQueryCriterion(StrTermrListHelper listHelper)
        {
            IQueryable<Strtermr> source = _ctx.Strtermrs;
            var predicate = PredicateBuilder.True<Strtermr>();
            // String filters apply only when they are non-empty. The code must match exactly,
            // while description and type match as substrings.
            if (!string.IsNullOrEmpty(listHelper.TermsCode))
            {
                predicate = predicate.And(p => p.TermsCode.Equals(listHelper.TermsCode));
            }
          


            if (!string.IsNullOrEmpty(listHelper.TermsDesc))
            {
                predicate = predicate.And(p => p.TermsDesc.Contains(listHelper.TermsDesc));
            }
            if (!string.IsNullOrEmpty(listHelper.TermsType))
            {
                predicate = predicate.And(p => p.TermsType.Contains(listHelper.TermsType));
            }
            // Numeric filters apply only when the nullable field has a value, and then they
            // require equality, so a value of zero still filters.
            if (listHelper.DueDays.HasValue)
            {
                predicate = predicate.And(p => p.DueDays == listHelper.DueDays);
            }

            if (listHelper.DiscDays.HasValue)
            {
                predicate = predicate.And(p => p.DiscDays == listHelper.DiscDays);
            }

            if (listHelper.DiscPct.HasValue)
            {
                predicate = predicate.And(p => p.DiscPct == listHelper.DiscPct);
            }

            if (listHelper.FixDueDay.HasValue)
            {
                predicate = predicate.And(p => p.FixDueDay == listHelper.FixDueDay);
            }
            if (listHelper.CutOffDay.HasValue)
            {
                predicate = predicate.And(p => p.CutOffDay == listHelper.CutOffDay);
            }

            // The combined predicate is applied once here. With no filters set it stays at its
            // true seed, and every row passes.
            source = source.Where(predicate);

            // The sort defaults to termsCode when no column is named.
            return source.OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "termsCode" : listHelper.orderByParam, listHelper.isSortOrderDescending);
        }

        public Strtermr Get(string termsCode)
        {
            // Returns null when no row has the given code.
            return _ctx.Strtermrs.FirstOrDefault(x => x.TermsCode == termsCode);
        }
        public void Create(Strtermr strtermr)
        {
            _ctx.Strtermrs.Add(strtermr);
            _ctx.SaveChanges();
        }

        public void Update(Strtermr strtermr)
        {
            _ctx.Strtermrs.Update(strtermr);
            _ctx.SaveChanges();
        }
        public StrtermrListEnvelope GetDropdownList()
        {
            // FromSqlInterpolated would turn interpolated values into parameters, but this string
            // has none, so the SQL runs as written. The selected columns must map onto the
            // Strtermr properties.
            FormattableString rawSqlQueryString = $"SELECT terms_code, terms_desc,due_days,disc_days,disc_pct,terms_type,fix_due_day,cut_off_day FROM strtermr WHERE terms_code IS NOT NULL";

            List<Strtermr> dropdownStrtermrsPublicList = 
                (from item in _ctx.Strtermrs.FromSqlInterpolated(rawSqlQueryString)
                 select item).ToList();

            // The count here is just the list length, because the dropdown list is not paged.
            return new StrtermrListEnvelope(dropdownStrtermrsPublicList.Count(), dropdownStrtermrsPublicList);
        }
    }
}
