/*
 * Reads and writes user rows through an Entity Framework context passed in by the caller.
 * GetQueryCriterion builds the filtered, sorted query that GetListEnvelope and GetList then count
 * and page. The envelope path also turns the two manager flags into a numeric role, while Create
 * and Update turn role back into the flags, so role 1 means vertical manager and role 2 means
 * account manager. Create and Update join a transaction already open on the context, or else open
 * and finish their own. The other methods look up single users by ID, email or token, list
 * managers, and update the auth token and pass code directly.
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
    public class IgxxusereRepository
    {

        #region CTOR

        /// <summary>
        /// Every method uses this one context for its queries, saves and transactions.
        /// </summary>
        private localdbContext _ctx;
        public IgxxusereRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        #endregion


        public IgxxusereListEnvelope GetListEnvelope(IgxxusereListHelper listHelper)
        {

            // The count runs on the filtered query before paging, so totalRecord is the number of
            // all matching rows, not the number on this page.
            var queryablePlateLog = GetQueryCriterion(listHelper);
            var totalRecord = queryablePlateLog.Count();


            var plateLogs = queryablePlateLog.ToPageList(listHelper.pageNumber, listHelper.pageSize);


            foreach (var item in plateLogs)
            {
                // The flags are mapped in this order, so a user with both flags set ends up with
                // role 2. With neither flag set, role keeps whatever value the entity already had.
                if (item.IsVerticalManager == true)
                {
                    item.role = 1;
                }

                if (item.IsAccountManager == true)
                {
                    item.role = 2;
                }
            }


            return new IgxxusereListEnvelope(totalRecord, plateLogs);
        }

        public List<Igxxusere> GetList(IgxxusereListHelper listHelper)
        {
            var queryablePlateLog = GetQueryCriterion(listHelper);

            return queryablePlateLog.ToPageList(listHelper.pageNumber, listHelper.pageSize);
        }

        /// <summary>
        /// Builds a query that is not yet run. Each filter is added only when its helper field is
        /// set, and all added filters must hold together. UserId and the two GPS numbers match
        /// exactly, while the other text fields match as substrings.
        /// </summary>
        public IQueryable<Igxxusere> GetQueryCriterion(IgxxusereListHelper listHelper)
        {
            IQueryable<Igxxusere> result = _ctx.Igxxuseres;
            var params_ = PredicateBuilder.True<Igxxusere>();

            if (!string.IsNullOrEmpty(listHelper.UserId))
                params_ = params_.And(p => p.UserId.Equals(listHelper.UserId));

            if (!string.IsNullOrEmpty(listHelper.UserName))
                params_ = params_.And(p => p.UserName.Contains(listHelper.UserName));

            if (!string.IsNullOrEmpty(listHelper.CredExp))
                params_ = params_.And(p => p.CredExp.Contains(listHelper.CredExp));

            if (!string.IsNullOrEmpty(listHelper.AccountExp))
                params_ = params_.And(p => p.AccountExp.Contains(listHelper.AccountExp));

            if (!string.IsNullOrEmpty(listHelper.AccountLock))
                params_ = params_.And(p => p.AccountLock.Contains(listHelper.AccountLock));


            if (listHelper.Gpspullingrate != null)
                params_ = params_.And(p => p.Gpspullingrate == listHelper.Gpspullingrate);


            if (listHelper.Gpsqueuesize != null)
                params_ = params_.And(p => p.Gpsqueuesize == listHelper.Gpsqueuesize);


            if (!string.IsNullOrEmpty(listHelper.EmailAddress))
                params_ = params_.And(p => p.EmailAddress.Contains(listHelper.EmailAddress));

            if (!string.IsNullOrEmpty(listHelper.DepotCode))
                params_ = params_.And(p => p.DepotCode.Contains(listHelper.DepotCode));

            // Quick search keeps user IDs that start with the search text, ignoring case; for
            // example "ab" matches "ABC1" but not "XAB".
            if (!string.IsNullOrEmpty(listHelper.quickSearch))
            {
                params_ = params_.And(p => p.UserId.ToLower().Equals(listHelper.quickSearch.ToLower()) || p.UserId.ToLower().StartsWith(listHelper.quickSearch.ToLower()));
            }

            // Without an orderByParam the list is sorted by UserId.
            result = result.Where(params_).OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "UserId" : listHelper.orderByParam, listHelper.isSortOrderDescending, false);

            return result;
        }


        public Igxxusere Get(string UserId)
        {
            // The result is not tracked, so it can be edited and passed to Update without clashing
            // with a tracked copy. Returns null when no user has this ID.
            return _ctx.Igxxuseres.AsNoTracking().FirstOrDefault(x => x.UserId == UserId);
        }

        public List<Igxxurole> GetRoles(string UserId)
        {
            return _ctx.Igxxuroles.Where(x => x.OwnerId == UserId).ToList();
        }

        public Igxxusere GetByAuthToken(string AuthToken)
        {

            // Unlike Get, this result is tracked by the context.
            return _ctx.Igxxuseres.FirstOrDefault(x => x.AuthToken == AuthToken);
        }

        public void Create(Igxxusere igxxusere)
        {
            // The duplicate check by UserId runs before any transaction is opened. An existing
            // user raises a plain Exception, not the wrapped ErrorMessageException.
            var Igxxusere = _ctx.Igxxuseres.AsNoTracking().FirstOrDefault(x => x.UserId.Equals(igxxusere.UserId));

            if (Igxxusere != null)
            {
                throw new Exception("Problem while creating User");
            }

            // When the caller already has a transaction open, transaction is null. Commit and
            // Rollback below are then skipped, and the outer transaction decides the outcome.
            using (var transaction = _ctx.Database.CurrentTransaction == null ? _ctx.Database.BeginTransaction() : null)
            {
                try
                {
                    if (Igxxusere == null)
                    {

                        // Role sets at most one flag: 1 sets vertical manager, 2 sets account
                        // manager, and any other value clears both.
                        if (igxxusere.role == 1)
                        {
                            igxxusere.IsVerticalManager = true;
                        }
                        else
                        {
                            igxxusere.IsVerticalManager = false;
                        }

                        if (igxxusere.role == 2)
                        {
                            igxxusere.IsAccountManager = true;
                        }
                        else
                        {
                            igxxusere.IsAccountManager = false;
                        }

                        _ctx.Igxxuseres.Add(igxxusere);
                    }

                    _ctx.SaveChanges();
                    transaction?.Commit();

                }
                catch (Exception e)
                {
                    transaction?.Rollback();
                    // A save failure is rethrown carrying only the inner message text; the
                    // original exception is not attached.
                    throw new ErrorMessageException(string.Format("Problem while creating User. Error: {0}", e.Message));
                }
            }
        }


        public void Update(Igxxusere igxxusere)
        {
            using (var transaction = _ctx.Database.CurrentTransaction == null ? _ctx.Database.BeginTransaction() : null)
            {
                try
                {
                    if (igxxusere.role == 1)
                    {
                        igxxusere.IsVerticalManager = true;
                    }
                    else
                    {
                        igxxusere.IsVerticalManager = false;
                    }

                    if (igxxusere.role == 2)
                    {
                        igxxusere.IsAccountManager = true;
                    }
                    else
                    {
                        igxxusere.IsAccountManager = false;
                    }

                    // Update marks every property of the passed entity as modified, so fields left
                    // empty on the passed object are written as they are.
                    _ctx.Igxxuseres.Update(igxxusere);
                    _ctx.SaveChanges();
                    transaction?.Commit();

                }
                catch (Exception e)
                {
                    transaction?.Rollback();
                    throw new ErrorMessageException(string.Format("Problem while Editing User. Error: {0}", e.Message));
                }
            }

        }

        public void UpdateAuthToken(string user_id, string authToken)
        {
            // ExecuteSqlRaw sends the {0} and {1} values as parameters, not as spliced SQL text.
            // Null inputs become empty strings, and the statement runs at once rather than waiting
            // for SaveChanges.
            string rawSql = "UPDATE Igxxusere SET auth_token={0} WHERE user_id={1}";
            _ctx.Database.ExecuteSqlRaw(rawSql, authToken ?? string.Empty, user_id ?? string.Empty);
            _ctx.SaveChanges();
        }

        public List<Igxxusere> AllUserList()
        {
            // Returns only accounts whose lock flag is exactly "N".
            return _ctx.Igxxuseres.Where(s => s.AccountLock == "N").ToList();
        }

        public List<Igxxusere> GetMeetingUserParticipantList(string searchText)
        {
            List<Igxxusere> lstVM = new List<Igxxusere>();
            if (string.IsNullOrEmpty(searchText))
            {
                lstVM = _ctx.Igxxuseres.Where(s => s.IsVerticalManager == true || s.IsAccountManager == true).ToList();
            }
            else
            {
                // The search upper-cases both the name and the text, so it ignores case, and it
                // skips users with no name. An empty search returns every manager of either kind.
                lstVM = _ctx.Igxxuseres.Where(s => (s.IsVerticalManager == true || s.IsAccountManager == true) && s.UserName != null && s.UserName.ToUpper().Contains(searchText.ToUpper())).ToList();
            }

            return lstVM;
        }

        public Igxxusere SearchLogin(string username, string emailAdd)
        {
            // Matches either the user ID or the email. If different rows match each, which one
            // comes back is not fixed, since no order is applied.
            return _ctx.Igxxuseres.Where(x => x.UserId.Equals(username) || x.EmailAddress.Equals(emailAdd)).FirstOrDefault();
        }

        public Igxxusere SearchLoginByUsername(string username)
        {
            return _ctx.Igxxuseres.Where(x => x.UserId.Equals(username)).FirstOrDefault();
        }

        public Igxxusere SearchLoginByEmail(string emailAdd)
        {
            return _ctx.Igxxuseres.Where(x => x.EmailAddress.Equals(emailAdd)).FirstOrDefault();
        }

        public Igxxusere GetOtp(string userID)
        {
            return _ctx.Igxxuseres.Where(x => x.UserId.Equals(userID)).FirstOrDefault();
        }
        public void updatePwd(Igxxusere igxxusere)
        {

            // Loads a tracked copy and changes only the pass code and the OTP creation time, so
            // other fields on the passed object are ignored. Nothing happens if the user ID is not
            // found.
            var Igxxusere = _ctx.Igxxuseres.Where(x => x.UserId.Equals(igxxusere.UserId)).FirstOrDefault();

            if (Igxxusere != null)
            {
                Igxxusere.OneTimePasswordCreated = null;
                Igxxusere.PassCode = igxxusere.PassCode;
                _ctx.Igxxuseres.Update(Igxxusere);
                _ctx.SaveChanges();
            }
        }

    }
}
