/*
 * Reads and writes route rows through the caller's database context. GetQueryCriterion turns
 * whichever list-helper fields are filled in into one combined Where condition plus an ordering.
 * Both list methods page that query, and GetListEnvelope also counts the matching rows first.
 * Single rows are found by document number or route code, and Create and Update save each change
 * straight away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EntityModel.Models;
using DAOTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using NodaTime;

namespace DAOTeir.Repository
{
    public class OxcRouteRepository
    {
        /// <summary>
        /// The context comes from the caller, and every method here works through this one
        /// instance.
        /// </summary>
        private localdbContext _ctx;

        public OxcRouteRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        /// <summary>
        /// Count runs on the filtered query before ToPageList, so totalRecords covers all matching
        /// rows, not just the page. For example, 45 matches with a pageSize of 20 still report
        /// totalRecords 45.
        /// </summary>
        public OxcrouteListEnvelope GetListEnvelope(OxcRouteListHelper listHelper)
        {
            IQueryable<Oxcroute> queryableOxcrouteList = GetQueryCriterion(listHelper);
            int totalRecords = queryableOxcrouteList.Count();
            var oxcrouteList = queryableOxcrouteList
                .ToPageList(listHelper.pageNumber, listHelper.pageSize);
            return new OxcrouteListEnvelope(totalRecords, oxcrouteList);
        }

        /// <summary>
        /// Uses the same filter and order as GetListEnvelope but skips the count and returns only
        /// the page.
        /// </summary>
        public List<Oxcroute> GetList(OxcRouteListHelper listHelper)
        {
            IQueryable<Oxcroute> queryableOxcrouteList = GetQueryCriterion(listHelper);
            return queryableOxcrouteList.ToPageList(listHelper.pageNumber, listHelper.pageSize);
        }

        private IQueryable<Oxcroute> GetQueryCriterion(OxcRouteListHelper listHelper)
        {
            IQueryable<Oxcroute> oxcrouteListFilter = _ctx.Oxcroutes;
            // Each field set below adds one condition onto this starting predicate with And, so
            // every set filter must hold together.
            var predicate = PredicateBuilder.True<Oxcroute>();
            // Non-string filters are skipped only when null, so any other value, 0 included, is
            // applied as an exact match.
            if (listHelper.DocNo != null)
            {
                predicate = predicate.And(p => p.DocNo == listHelper.DocNo);
            }
            if (listHelper.DaysOfWeek != null)
            {
                predicate = predicate.And(p => p.DaysOfWeek == listHelper.DaysOfWeek);
            }
            if (listHelper.CarrierId != null)
            {
                predicate = predicate.And(p => p.CarrierId == listHelper.CarrierId);
            }

            // String filters are skipped when null or empty, so an empty string means no filter. A
            // set value must match exactly.
            if (!string.IsNullOrEmpty(listHelper.RouteCode))
            {
                predicate = predicate.And(p => p.RouteCode.Equals(listHelper.RouteCode));
            }
            if (!string.IsNullOrEmpty(listHelper.OriginTown))
            {
                predicate = predicate.And(p => p.OriginTown.Equals(listHelper.OriginTown));
            }
            if (!string.IsNullOrEmpty(listHelper.DestinTown))
            {
                predicate = predicate.And(p => p.DestinTown.Equals(listHelper.DestinTown));
            }
            if (!string.IsNullOrEmpty(listHelper.Description))
            {
                predicate = predicate.And(p => p.Description.Equals(listHelper.Description));
            }
            if (!string.IsNullOrEmpty(listHelper.RevenueDepot))
            {
                predicate = predicate.And(p => p.RevenueDepot.Equals(listHelper.RevenueDepot));
            }
            if (!string.IsNullOrEmpty(listHelper.CustCode))
            {
                predicate = predicate.And(p => p.CustCode.Equals(listHelper.CustCode));
            }
            if (!string.IsNullOrEmpty(listHelper.LocalRoute))
            {
                predicate = predicate.And(p => p.LocalRoute.Equals(listHelper.LocalRoute));
            }
            if (!string.IsNullOrEmpty(listHelper.DefaultRoute))
            {
                predicate = predicate.And(p => p.DefaultRoute.Equals(listHelper.DefaultRoute));
            }
            if (!string.IsNullOrEmpty(listHelper.AutoManGen))
            {
                predicate = predicate.And(p => p.AutoManGen.Equals(listHelper.AutoManGen));
            }
            if (!string.IsNullOrEmpty(listHelper.AutoManGen))
            {
                predicate = predicate.And(p => p.AutoManGen.Equals(listHelper.AutoManGen));
            }
            if (!string.IsNullOrEmpty(listHelper.AutoManAlloc))
            {
                predicate = predicate.And(p => p.AutoManAlloc.Equals(listHelper.AutoManAlloc));
            }
            if (!string.IsNullOrEmpty(listHelper.SubCode))
            {
                predicate = predicate.And(p => p.SubCode.Equals(listHelper.SubCode));
            }
            if (!string.IsNullOrEmpty(listHelper.FleetNo))
            {
                predicate = predicate.And(p => p.FleetNo.Equals(listHelper.FleetNo));
            }

            oxcrouteListFilter = oxcrouteListFilter.Where(predicate);

            // Sorts by the property named in orderByParam, or by DocNo when that is null or empty,
            // in the direction given by isSortOrderDescending. Sorting happens before paging, so
            // each page is cut from this order.
            oxcrouteListFilter = oxcrouteListFilter.OrderBy(String.IsNullOrEmpty(listHelper.orderByParam) ? "DocNo" : listHelper.orderByParam, listHelper.isSortOrderDescending);

            return oxcrouteListFilter;
        }

        /// <summary>
        /// Returns null when no row has this document number.
        /// </summary>
        public Oxcroute Get(Int32 DocNo)
        {
            return _ctx.Oxcroutes.FirstOrDefault(x => x.DocNo == DocNo);
        }

        /// <summary>
        /// Saves as soon as the row is added, so the insert is written before the method returns
        /// and any error from SaveChanges reaches the caller.
        /// </summary>
        public void Create(Oxcroute oxcroute)
        {
            _ctx.Oxcroutes.Add(oxcroute);
            _ctx.SaveChanges();
        }

        public void Update(Oxcroute oxcroute)
        {
            _ctx.Oxcroutes.Update(oxcroute);
            _ctx.SaveChanges();

        }
        /// <summary>
        /// Returns the first row with this exact route code; a null result tells the caller the
        /// code matches no row.
        /// </summary>
        public Oxcroute CheckRouteValid(string route_code)
        {
            return _ctx.Oxcroutes.FirstOrDefault(x => x.RouteCode.Equals(route_code));
        }
    }
}
