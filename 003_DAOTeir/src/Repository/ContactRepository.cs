/*
 * Serves contact records from the database context, both as single lookups and as filtered,
 * sorted, paged lists. The list methods share one query builder, GetQueryCriterion, which stacks
 * optional filters from a list helper and then orders the result. The envelope methods count that
 * query before paging, so the total covers every match, not just the page. Status, main-contact
 * and name changes go straight to the database as parameterized SQL, while Create and Update go
 * through change tracking. Listing by customer code also matches user and role data in memory to
 * fill depot, password and security role on each contact.
 */
using System.Collections.Generic;
using System.Linq;
using DAOTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using Microsoft.EntityFrameworkCore;

namespace DAOTeir.Repository
{
    public class ContactRepository
    {
        private localdbContext _ctx;

        public ContactRepository(localdbContext ctx) => _ctx = ctx;

        /// <summary>
        /// Runs the filtered query twice: once for the total count, then again for the requested
        /// page.
        /// </summary>
        public ContactGridListEnvelope GetGridListEnvelope(ContactListHelper listHelper)
        {
            var queryableResult = GetQueryCriterion(listHelper);
            int totalCount = queryableResult.Count();

            var resultList = queryableResult.ToPageList(listHelper.pageNumber, listHelper.pageSize);
            return new ContactGridListEnvelope(totalCount, resultList);
        }

        /// <summary>
        /// Builds exactly the same envelope as GetGridListEnvelope.
        /// </summary>
        public ContactGridListEnvelope GetContactListViewEnvelope(ContactListHelper listHelper)
        {
            var queryableResult = GetQueryCriterion(listHelper);
            int totalCount = queryableResult.Count();

            var resultList = queryableResult.ToPageList(listHelper.pageNumber, listHelper.pageSize);
            return new ContactGridListEnvelope(totalCount, resultList);
        }

        /// <summary>
        /// Returns only the requested page, without a total count.
        /// </summary>
        public List<Contact> GetList(ContactListHelper listHelper)
        {
            var queryableResult = GetQueryCriterion(listHelper);
            return queryableResult.ToPageList(listHelper.pageNumber, listHelper.pageSize);
        }

        public Contact GetByRecNo(long? recNo)
        {
            return _ctx.Contacts.Where(x => x.Recno == recNo).FirstOrDefault();
        }

        /// <summary>
        /// Status 1 is the value the active-contact queries here filter on. Returns null when the
        /// contact exists with any other status.
        /// </summary>
        public Contact GetActiveContactByRecNo(long? recNo)
        {
            return _ctx.Contacts.Where(x => x.Recno == recNo && x.Status == 1).FirstOrDefault();
        }


        /// <summary>
        /// Filters on recNo and status only, so it returns the same as GetActiveContactByRecNo.
        /// </summary>
        public Contact GetActiveContactByRecNoAndSupplierRecNo(long recNo)
        {
            return _ctx.Contacts.Where(x => x.Recno == recNo && x.Status == 1).FirstOrDefault();
        }

        public Contact GetByEmail(string email)
        {
            // A null or empty email returns null without running a query.
            if (string.IsNullOrEmpty(email))
            {
                return null;
            }
            return _ctx.Contacts.Where(x => x.Email.Equals(email)).FirstOrDefault();
        }

        public void ChangeStatus(long recNo, int status)
        {
            // ExecuteSqlRaw sends the {0} and {1} placeholders as SQL parameters. The update runs
            // immediately, and contacts the context already tracks keep their old status in
            // memory.
            string query = "UPDATE Contact SET status={0} WHERE recNo={1}";
            _ctx.Database.ExecuteSqlRaw(query, status, recNo);
            _ctx.SaveChanges();
        }

        public void UpdateMainContactByCustomerRecNo(string customerRecNo)
        {
            // Clears the main-contact flag on every contact whose cust_code equals the argument,
            // despite the parameter's name. Calling this before UpdateMainContact leaves only the
            // chosen contact flagged.
            _ctx.Database.ExecuteSqlInterpolated($"UPDATE Contact SET isMainContact=0 WHERE cust_code={customerRecNo}");
            _ctx.SaveChanges();
        }

        public void UpdateMainContact(long recNo)
        {
            _ctx.Database.ExecuteSqlInterpolated($"UPDATE Contact SET isMainContact=1 WHERE recNo={recNo}");
            _ctx.SaveChanges();
        }

        public void UpdateContactName(string firstName, string lastName, long recNo)
        {
            // Interpolated values become SQL parameters, so names containing quotes are stored as
            // given.
            _ctx.Database.ExecuteSqlInterpolated($"UPDATE Contact SET firstname={firstName}, lastname={lastName} WHERE recNo={recNo}");
            _ctx.SaveChanges();
        }

        public List<Contact> GetByCustomerRecNo(long customerRecNo)
        {
            // Returns only contacts with status 1, newest recNo first.
            return _ctx.Contacts.FromSqlInterpolated($"SELECT * FROM Contact where customerRecNo={customerRecNo} and status=1 order by recNo desc").ToList();
        }

        public List<Contact> GetAllByCustomerRecNo(string custCode)
        {
            var getData = _ctx.Contacts.FromSqlInterpolated($"SELECT * FROM Contact where cust_code={custCode} order by recNo desc");
            // Loads every user and every role into memory, then matches them to each contact with
            // LINQ to Objects.
            var getUsers = _ctx.Igxxuseres.ToList();
            var getRole = _ctx.Igxxuroles.ToList();

            if (getData != null)
            {
                foreach (var item in getData)
                {
                    // The first user whose UserId equals the contact's supplies depot and
                    // password. Without a match these stay unset.
                    var getUser = getUsers.Where(x => x.UserId == item.UserId).FirstOrDefault();
                    if (getUser != null)
                    {
                        item.depot = getUser.DepotCode;
                        item.password = getUser.PassCode;
                    }

                    // Roles are matched on OwnerId against the contact's UserId, and only the
                    // first matching role name is used.
                    var getSecRole = getRole.Where(x => x.OwnerId == item.UserId).FirstOrDefault();
                    if (getSecRole != null)
                    {
                        item.SecurityRole = getSecRole.RoleName;
                    }
                }
            }

            return getData.ToList();
        }

        public Contact Create(Contact contact)
        {
            // Returns the same instance that was passed in, after saving.
            _ctx.Contacts.Add(contact);
            _ctx.SaveChanges();
            return contact;
        }

        public Contact Get(string custCode)
        {
            return _ctx.Contacts.Where(x => x.CustCode == custCode).FirstOrDefault();
        }

        public Contact GetContact(string userId, string custCode)
        {
            return _ctx.Contacts.Where(x => x.UserId == userId && x.CustCode == custCode).FirstOrDefault();
        }

        public void Update(Contact Contact)
        {
            // Update attaches the contact and marks it modified, so all its columns are written on
            // save.
            _ctx.Contacts.Update(Contact);
            _ctx.SaveChanges();
        }

        private IQueryable<Contact> GetQueryCriterion(ContactListHelper listHelper)
        {
            IQueryable<Contact> queryableResult = _ctx.Contacts;

            // Each supplied filter narrows the query further, so the filters combine with AND.
            if (listHelper.recNo != null)
            {
                queryableResult = queryableResult.Where(x => x.Recno == listHelper.recNo);
            }

            if (listHelper.custCode != null)
            {
                queryableResult = queryableResult.Where(x => x.CustCode == listHelper.custCode);
            }

            if (!string.IsNullOrEmpty(listHelper.statusIn))
            {
                // For example, "1,3" becomes {1, 3} and keeps contacts with status 1 or 3. A blank
                // or non-numeric entry makes int.Parse throw.
                int[] statusArr = System.Array.ConvertAll(listHelper.statusIn.Split(','), int.Parse);
                queryableResult = queryableResult.Where(x => statusArr.Contains(x.Status));
            }

            if (!string.IsNullOrEmpty(listHelper.status))
            {
                // When both statusIn and status are given, a contact must match both lists.
                int[] statusArr = System.Array.ConvertAll(listHelper.status.Split(','), int.Parse);
                queryableResult = queryableResult.Where(x => statusArr.Contains(x.Status));
            }
            if (!string.IsNullOrEmpty(listHelper.quickSearch))
            {
                // Matches the search text as a substring of first name, last name or email.
                queryableResult = queryableResult.Where(x => x.Firstname.Contains(listHelper.quickSearch) || x.Lastname.Contains(listHelper.quickSearch) || x.Email.Contains(listHelper.quickSearch)).AsQueryable();
            }

            // Sorts by recNo when no sort field is given. The direction comes from
            // isSortOrderDescending.
            queryableResult = queryableResult.OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "recNo" : listHelper.orderByParam, listHelper.isSortOrderDescending);
            return queryableResult;
        }
    }
}
