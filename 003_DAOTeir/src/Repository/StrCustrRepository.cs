/*
 * Reads and writes customer records and the data hung off them: the related fee, rate and levy
 * rows, numbered note lines, address book entries, budgets and customer notes. Every method works
 * through the one injected context, so tracked entities and pending changes are shared between
 * calls on the same instance. List queries are built once by GetQueryCriterion and then counted
 * and paged by the public list methods. Writes mix tracked EF changes with raw SQL that runs at
 * once, so the order of those calls inside a method decides what a following SaveChanges or
 * rollback covers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using Microsoft.EntityFrameworkCore;
using EntityModel.Models;
using DAOTeir.Framework.Utils;
using System.Linq.Expressions;
using System.Data;
using EntityModel;
using DAOTier.Exceptions;

namespace DAOTeir.Repository
{

	/// <summary>
	/// Contains CRUD type methods for the customer management
	/// </summary>
	public class StrCustrRepository
	{
		/// <summary>
		/// Shared by every method here; entities added or updated by one call stay tracked for the
		/// next SaveChanges on this context.
		/// </summary>
		localdbContext _ctx;

		public StrCustrRepository(localdbContext ctx)
		{
			_ctx = ctx;
		}

		public StrcustrListEnvelope GetListEnvelope(StrCustrListHelper listHelper)
		{
			var Query = GetQueryCriterion(listHelper);

			// Counted before paging so the envelope carries the total across all pages, not just
			// the returned page.
			int count = Query.Count();
			List<Strcustr> results = Query.ToPageList(listHelper.pageNumber, listHelper.pageSize);
			return new StrcustrListEnvelope(count, results);
		}

		public List<Strcustr> GetList(StrCustrListHelper listHelper)
		{
			var Query = GetQueryCriterion(listHelper);
			return Query.ToPageList(listHelper.pageNumber, listHelper.pageSize);
		}

		private IQueryable<Strcustr> GetQueryCriterion(StrCustrListHelper listHelper)
		{
			IQueryable<Strcustr> criteria = _ctx.Strcustrs;

			// Starts from an always-true predicate so each optional filter below can be ANDed on;
			// with no filters every customer matches.
			Expression<Func<Strcustr, bool>> where = PredicateBuilder.True<Strcustr>();

			// An account manager is limited to their own salesperson code only when both the user
			// row and a salesperson row exist; if either is missing no restriction is added.
			if (listHelper.isAccountManager)
			{
				var user = _ctx.Igxxuseres.Where(x => x.UserId == listHelper.userId).FirstOrDefault();

				if (user != null)
				{
					var sales = _ctx.Itgslsprs.Where(x => x.UserId == listHelper.userId).FirstOrDefault();
					if (sales != null)
					{
						where = where.And(p => p.SlsPsnCode.Equals(sales == null ? "" : sales.SmanCode));
					}

				}

			}

			if (listHelper.isVerticalManager)
			{
				// A vertical manager sees customers whose business type is one they manage; if
				// they manage none, the list is empty and no customer matches.
				var businessTypeObj = _ctx.Itgbusinesstypes.Where(x => x.ManagerUserId == listHelper.userId).ToList();
				List<string> verticals = businessTypeObj.Select(p => p.BusTypeCode).ToList();

				where = where.And(p => verticals.Contains(p.BusinessType));
			}

			if (!string.IsNullOrEmpty(listHelper.CustCode))
			{
				where = where.And(p => p.CustCode.Equals(listHelper.CustCode));
			}

			// Quick search matches an exact customer code or a business-name prefix ignoring case,
			// a substring of email or contact, or an exact phone number.
			if (!string.IsNullOrEmpty(listHelper.quickSearch))
			{
				where = where.And(p => p.CustCode.ToLower().Equals(listHelper.quickSearch.ToLower()) ||
									   p.BusName.ToLower().StartsWith(listHelper.quickSearch.ToLower()) ||
									   p.EmailAddress.Contains(listHelper.quickSearch) ||
									   p.Contact.Contains(listHelper.quickSearch) ||
									   p.Phone.Equals(listHelper.quickSearch)
															);
			}

			// Sorts by custCode when no sort field is given.
			criteria = criteria.Where(where).OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "custCode" : listHelper.orderByParam, listHelper.isSortOrderDescending);

			return criteria;
		}

		public Strcustr Get(string custCode)
		{
			return _ctx.Strcustrs.Where(x => x.CustCode == custCode).FirstOrDefault();
		}

		public List<Stxnoted> GetNotes(string custCode)
		{
			// Note lines are keyed by the fixed filename "strcustr" plus the customer code, the
			// same keys SaveNotes writes under.
			return _ctx.Stxnoteds.Where(x => x.Filename.Equals("strcustr") && x.RecordKey.Equals(custCode)).ToList();
		}

		public void Upsert(Strcustr strcustr)
		{
			// The existing rows are read without tracking so the later Update calls can attach
			// fresh instances with the same keys without clashing.
			Strcustr custobj = _ctx.Strcustrs.AsNoTracking().Where(x => x.CustCode.Equals(strcustr.CustCode)).FirstOrDefault();
			Oxcadmfcur fobj = _ctx.Oxcadmfcurs.AsNoTracking().Where(x => x.CustCode.Equals(strcustr.CustCode)).FirstOrDefault();
			Oxrflpce flobj = _ctx.Oxrflpces.AsNoTracking().Where(x => x.CustCode.Equals(strcustr.CustCode)).FirstOrDefault();
			Oxrcuber crobj = _ctx.Oxrcubers.AsNoTracking().Where(x => x.CustCode.Equals(strcustr.CustCode)).FirstOrDefault();
			Oxcrlcur rlobj = _ctx.Oxcrlcurs.AsNoTracking().Where(x => x.CustCode.Equals(strcustr.CustCode)).FirstOrDefault();

			using (var transaction = _ctx.Database.BeginTransaction())
			{
				try
				{
					if (custobj == null)
					{
						_ctx.Strcustrs.Add(strcustr);
					}
					else
					{
						// A stored last meeting date is kept over whatever the incoming record
						// carries.
						if (custobj.LastMeetDate != null)
							strcustr.LastMeetDate = custobj.LastMeetDate;
						_ctx.Strcustrs.Update(strcustr);
					}


					// Each of the four related tables gets one row per customer code: inserted if
					// none was found above, otherwise overwritten from the incoming record's
					// values.
					if (fobj == null)
					{
						_ctx.Oxcadmfcurs.Add(new Oxcadmfcur(strcustr.CustCode, strcustr.AdminFee));
					}
					else
					{
						_ctx.Oxcadmfcurs.Update(new Oxcadmfcur(strcustr.CustCode, strcustr.AdminFee));
					}

					if (flobj == null)
					{
						_ctx.Oxrflpces.Add(new Oxrflpce(strcustr.CustCode, strcustr.flCode));
					}
					else
					{
						_ctx.Oxrflpces.Update(new Oxrflpce(strcustr.CustCode, strcustr.flCode));
					}

					if (crobj == null)
					{
						_ctx.Oxrcubers.Add(new Oxrcuber(strcustr.CustCode, strcustr.cubicRate));
					}
					else
					{
						_ctx.Oxrcubers.Update(new Oxrcuber(strcustr.CustCode, strcustr.cubicRate));
					}

					if (rlobj == null)
					{
						_ctx.Oxcrlcurs.Add(new Oxcrlcur(strcustr.CustCode, strcustr.riskLevyCode, strcustr.riksLevyUse));
					}
					else
					{
						_ctx.Oxcrlcurs.Update(new Oxcrlcur(strcustr.CustCode, strcustr.riskLevyCode, strcustr.riksLevyUse));
					}

					// The note SQL runs inside the open transaction, so a failure later on also
					// rolls the notes back.
					SaveNotes(strcustr);

					_ctx.SaveChanges();
					transaction.Commit();
				}
				catch (Exception ex)
				{
					transaction.Rollback();
					// Any failure rolls everything back and is rethrown with only the original
					// message kept.
					throw new DAOTier.Exceptions.ErrorMessageException(string.Format("Problem while creating Customer. Error: {0}", ex.Message));
				}
			}
		}

		private void SaveNotes(Strcustr strcustr)
		{
			// All existing note lines for this customer are removed first, so the saved notes
			// fully replace the old ones.
			FormattableString deleteQuery = $"DELETE FROM stxnoted WHERE filename='strcustr' AND record_key={strcustr.CustCode}";

			_ctx.Database.ExecuteSqlInterpolated(deleteQuery);
			_ctx.SaveChanges();
			//Save Notes
			if (!string.IsNullOrEmpty(strcustr.Notes))
			{

				string[] noteLines = strcustr.Notes.Split("\n");
				short noteCount = 0;
				foreach (string note in noteLines)
				{
					string noteData = note.Replace("'", "");
					noteCount = (short)(noteCount + (short)1);
					FormattableString insertQuery = $"INSERT INTO stxnoted(filename, record_key, line_no, data) VALUES('strcustr', {strcustr.CustCode}, {noteCount}, {noteData})";

					_ctx.Database.ExecuteSqlInterpolated(insertQuery);
					_ctx.SaveChanges();
				}
			}
		}

		public void InactiveCustomerUpdate(DateTime inactiveDate, string custcode)
		{
			// Takes a comma-separated list with optional quotes, e.g. "A, 'B'" gives codes A and
			// B; a null input gives one empty code.
			List<string> codes = (custcode ?? string.Empty).Split(',').Select(c => c.Trim().Trim('\'')).ToList();
			List<object> parameters = new List<object> { NodaTime.LocalDate.FromDateTime(inactiveDate) };
			parameters.AddRange(codes);
			// Parameter 0 is the date, so the codes use {1} onward; for two codes this gives "{1},
			// {2}".
			string placeholders = string.Join(", ", codes.Select((c, i) => "{" + (i + 1) + "}"));
			_ctx.Database.ExecuteSqlRaw("UPDATE strcustr SET inactive_date = {0} WHERE cust_code in ( " + placeholders + " )", parameters.ToArray());
		}

		public Address SaveCustomerAddressBook(Address address)
		{
			// Before saving a new default, any other default of the same billing or shipping kind
			// for this customer is cleared.
			if (address.Isdefaultfortype == 1)
				SetIsDefaultForTypeAddressBookZero(address);

			// A positive Recno means an existing row; otherwise the address is inserted.
			if (address.Recno > 0)
			{
				_ctx.Addresses.Update(address);
				_ctx.SaveChanges();
			}
			else
			{
				_ctx.Addresses.Add(address);
				_ctx.SaveChanges();
			}

			SetIsDefaultForTypeAddressBookAndUpdateCustomer(address);
			return address;
		}

		public Oxcsendr SaveCustomerAddressBook(Oxcsendr oxcsendr)
		{
			// A positive Id updates the existing sender row; otherwise a new one is added, each in
			// its own transaction.
			if (oxcsendr.Id > 0)
			{
				using (var transaction = _ctx.Database.BeginTransaction())
				{
					try
					{
						_ctx.Oxcsendrs.Update(oxcsendr);
						_ctx.SaveChanges();
						transaction.Commit();
					}
					catch (Exception ex)
					{
						transaction.Rollback();
						throw new DAOTier.Exceptions.ErrorMessageException(string.Format("Problem while Updating Customer Address. Error: {0}", ex.Message));
					}
				}
			}
			else
			{
				using (var transaction = _ctx.Database.BeginTransaction())
				{
					try
					{
						_ctx.Oxcsendrs.Add(oxcsendr);
						_ctx.SaveChanges();
						transaction.Commit();
					}
					catch (Exception ex)
					{
						transaction.Rollback();
						throw new DAOTier.Exceptions.ErrorMessageException(string.Format("Problem while creating Customer Address. Error: {0}", ex.Message));
					}
				}
			}
			return oxcsendr;
		}

		public void SetIsDefaultForTypeAddressBookZero(Address address)
		{
			// Both clears run when an address is both billing and shipping; the customer is
			// matched on customerRecNo using the address's CustCode.
			if (address.Isbillingaddress == 1)
			{
				FormattableString updateQuery = $"UPDATE address SET isDefaultForType=0 WHERE customerRecNo={address.CustCode} and isBillingAddress=1";
				_ctx.Database.ExecuteSqlInterpolated(updateQuery);
				_ctx.SaveChanges();
			}

			if (address.Isshippingaddress == 1)
			{
				FormattableString updateQuery = $"UPDATE address SET isDefaultForType=0 WHERE customerRecNo={address.CustCode} and isShippingAddress=1";
				_ctx.Database.ExecuteSqlInterpolated(updateQuery);
				_ctx.SaveChanges();
			}

		}

		public void SetIsDefaultForTypeAddressBookAndUpdateCustomer(Address address)
		{
			if (!string.IsNullOrEmpty(address.Streetline1))
				address?.Streetline1.Replace("'", "''");

			if (!string.IsNullOrEmpty(address.Streetline2))
				address?.Streetline2.Replace("'", "''");

			if (!string.IsNullOrEmpty(address.Businessname))
				address?.Businessname.Replace("'", "''");

			if (!string.IsNullOrEmpty(address.Attentiontoname))
				address?.Attentiontoname.Replace("'", "''");

			// Suburb is always set: an empty or null value becomes "", otherwise single quotes are
			// doubled.
			address.Suburb = !string.IsNullOrEmpty(address.Suburb) ? address?.Suburb.Replace("'", "''") : "";

		}

		public List<Strcustr> GetCustomerListByCustomerCodes(string custCodes)
		{
			// Expects codes joined by "','", e.g. "A','B" gives A and B.
			List<string> codes = SplitQuotedCodeList(custCodes);
			return _ctx.Strcustrs.Where(x => codes.Contains(x.CustCode)).ToList();
		}

		public List<Address> GetCustomerAddressList(string custCode)
		{
			FormattableString query = $"SELECT * from Address where cust_code={custCode} AND entityType=4";
			return _ctx.Addresses.FromSqlInterpolated(query).ToList();
		}

		public List<Oxcsendr> GetCustomerAddressList1(string custCode)
		{
			FormattableString query = $"SELECT * from Oxcsendr where cust_code={custCode}";
			return _ctx.Oxcsendrs.FromSqlInterpolated(query).ToList();
		}

		public void updateCustomerUpdate(string custcode, int inActive)
		{
			// 0 stamps today's date as the inactive date, 1 clears it; any other value leaves the
			// row unchanged.
			if (inActive == 0)
			{
				string query1 = string.Format(@"UPDATE strCustr SET inactive_date='{0}'" +
				   "WHERE cust_code={{0}} ", NodaTime.LocalDate.FromDateTime(DateTime.Now));
				_ctx.Database.ExecuteSqlRaw(query1, custcode);
				_ctx.SaveChanges();
			}
			if (inActive == 1)
			{
				FormattableString query1 = $"UPDATE strCustr SET inactive_date=null WHERE cust_code={custcode} ";
				_ctx.Database.ExecuteSqlInterpolated(query1);
				_ctx.SaveChanges();
			}


		}

		public List<Oxcconne> GetConsignmentListByCustomerCode(long customerRecNo)
		{
			string query = string.Format("SELECT * from Oxcconne where cust_code='{0}'", customerRecNo);
			return _ctx.Oxcconnes.FromSqlRaw(query).ToList();
		}

		public void saveCustomerBudget(CustomerBudget budget)
		{
			// A budget with an empty Id is treated as new and given a fresh Guid before insert.
			if (budget.Id == Guid.Empty || budget.Id.ToString().Equals("00000000-0000-0000-0000-000000000000"))
			{
				budget.Id = Guid.NewGuid();
				_ctx.CustomerBudgets.Add(budget);
			}
			else
			{
				_ctx.CustomerBudgets.Update(budget);
			}
			// Only a budget for the current year is copied to the customer's yearly budget; that
			// update runs immediately, before SaveChanges stores the budget itself.
			if (budget.Year.Equals(DateTime.Now.Year.ToString()))
			{
				FormattableString query1 = $"UPDATE strCustr SET yearly_budget={budget.TotalBudget()} WHERE cust_code={budget.CustCode} ";
				_ctx.Database.ExecuteSqlInterpolated(query1);
			}

			_ctx.SaveChanges();
		}

		public List<CustomerBudget> GetBudgetListByCustomerCodes(string custCodes)
		{
			List<string> codes = SplitQuotedCodeList(custCodes);
			return _ctx.CustomerBudgets.Where(x => codes.Contains(x.CustCode)).ToList();
		}

		private static List<string> SplitQuotedCodeList(string custCodes)
		{
			// Null becomes an empty string, which splits into one empty code.
			return (custCodes ?? string.Empty).Split("','").ToList();
		}

		public List<CustomerBudget> GetCustomerBudget(string custCode)
		{

			var currentYear = DateTime.Now.Year;
			// Loads budgets for last, this and next year; with current year 2000 these are 1999,
			// 2000 and 2001, and the customer code goes in as parameter {0}.
			string query = string.Format("SELECT * from customer_budget where cust_code={{0}} AND Year IN ('{0}','{1}','{2}')", (currentYear - 1), currentYear, (currentYear + 1));
			List<CustomerBudget> budget = _ctx.CustomerBudgets.FromSqlRaw(query, custCode).ToList();

			// Any of the three years without a stored budget gets an empty placeholder, so the
			// result always covers all three years.
			if (budget.FirstOrDefault(x => x.Year.Equals((currentYear - 1).ToString())) == null)
			{
				budget.Add(new CustomerBudget
				{
					CustCode = custCode,
					Year = (currentYear - 1).ToString(),
				});
			}

			if (budget.FirstOrDefault(x => x.Year.Equals(currentYear.ToString())) == null)
			{
				budget.Add(new CustomerBudget
				{
					CustCode = custCode,
					Year = currentYear.ToString(),
				});
			}

			if (budget.FirstOrDefault(x => x.Year.Equals((currentYear + 1).ToString())) == null)
			{
				budget.Add(new CustomerBudget
				{
					CustCode = custCode,
					Year = (currentYear + 1).ToString(),
				});
			}

			// Years are four-digit strings here, so string order matches numeric order.
			budget = budget.OrderBy(x => x.Year).ToList();
			return budget;
		}

		public Customernote UpdateCustomerNotes(Customernote customernote)
		{
			_ctx.Customernotes.Update(customernote);
			_ctx.SaveChanges();
			return customernote;
		}

		public Customernote CreateCustomerNotes(Customernote customernote)
		{
			_ctx.Customernotes.Add(customernote);
			_ctx.SaveChanges();
			return customernote;
		}

		public void DeletecustomerByrecNo(long recNo)
		{
			string query = string.Format("DELETE FROM customernote WHERE rec_no={0}", recNo);
			_ctx.Database.ExecuteSqlRaw(query);
			_ctx.SaveChanges();
		}

		public List<Customernote> GetCustomerNotesListByCustCode(string custCode, string orderBy)
		{
			// Anything other than ASC or DESC, ignoring case, becomes DESC, so only those two
			// words are ever placed into the SQL text.
			if (string.IsNullOrEmpty(orderBy) || orderBy == "undefined")
			{
				orderBy = "DESC";
			}
			if (!orderBy.Equals("ASC", StringComparison.OrdinalIgnoreCase) && !orderBy.Equals("DESC", StringComparison.OrdinalIgnoreCase))
			{
				orderBy = "DESC";
			}
			IQueryable<Customernote> query = _ctx.Customernotes.FromSqlRaw($"SELECT * FROM customernote WHERE cust_code ={{0}} order by rec_no {orderBy}", custCode);
			// All users are loaded once and matched in memory to fill in each note's creator name.
			List<Igxxusere> igxxuseres = _ctx.Igxxuseres.ToList();

			foreach (Customernote customernote in query)
			{

				Igxxusere user = igxxuseres.Where(x => x.UserId == customernote.CreatedByUserId).FirstOrDefault();
				if (user != null)
				{
					customernote.createdName = user.UserName;
				}

				customernote.avatarInitialCreated = "AV";
				customernote.avatarInitialModified = "AV";
				// viewNote keeps the text as stored, while Note has <Br> and <BR> turned into
				// newlines for editing.
				customernote.viewNote = customernote.Note;
				customernote.Note = customernote.Note.Replace("<Br>", "\n");
				customernote.Note = customernote.Note.Replace("<BR>", "\n");
			}
			return query.ToList();
		}
	}
}
