/*
 * Drives the customer API end to end with signed-in test users. Rows are seeded directly with
 * TestApi.Insert or created through the API, then read back as JSON and compared. Keys from
 * TestApi.NewKey tag each customer, code and name, so searches and filters are checked against
 * only the rows a test made. Several tests chain calls, taking record numbers or ids from one
 * response to edit or delete in the next. The role test compares what three differently flagged
 * users may list, and the report test generates two months before exporting one as CSV.
 */
using System.Net;
using EntityModel.Models;
using Newtonsoft.Json.Linq;
using Tests.Support;
using Xunit;

namespace Tests.Api
{
    /// <summary>Customers: the record, its lists, details, address book, notes, budgets and the relationship report.</summary>
    public class CustomerTests
    {
        private const string Base = "V22/Api/customer/";

        /// <summary>
        /// Creates a new user and returns a client signed with its token. The user is handed back
        /// for tests that check creator fields.
        /// </summary>
        private static HttpClient Signed(out Igxxusere user)
        {
            user = TestApi.User();
            return TestApi.Client(user.AuthToken);
        }

        /// <summary>
        /// Reads the customer codes of a paged response's results array, in response order.
        /// </summary>
        private static string[] Codes(JToken list) => list["results"].Select(r => (string)r["custCode"]).ToArray();

        [Fact]
        public async Task Create_get_and_update_a_customer_with_its_side_codes_and_notes()
        {
            var client = Signed(out _);
            var code = TestApi.NewKey("C");

            // inActive is sent as the string "True". The notes hold a newline and an apostrophe,
            // so the stored form can be checked.
            await client.PostJson(Base + "CreateCustomer", new
            {
                custCode = code, busName = "Acme", inActive = "True", notes = "first line\nO'Brien",
                flCode = "FL1", riskLevyCode = "RL1", riksLevyUse = "Y", adminFee = "AF1", cubicRate = 250
            });
            var created = await client.GetJson(Base + code);
            Assert.Equal("Acme", (string)created["busName"]);
            // inActive "True" stamps today's date, checked here by its day.
            Assert.Equal(DateTime.Now.Day, (int)created["inactiveDate"]["day"]);
            // The apostrophe is removed and a trailing newline is added. Carriage returns are
            // stripped so the line-ending style doesn't matter.
            Assert.Equal("first line\nOBrien\n", ((string)created["notes"]).Replace("\r", ""));
            Assert.Equal(new[] { "FL1", "RL1", "Y", "AF1" }, new[] { "flCode", "riskLevyCode", "riksLevyUse", "adminFee" }.Select(k => (string)created[k]));
            Assert.Equal(250f, (float)created["cubicRate"]);

            // Fields left out of the update are cleared rather than kept: riskLevyCode comes back
            // empty and cubicRate null. inActive "False" removes the date.
            await client.PostJson(Base + "UpdateCustomer", new { custCode = code, busName = "Acme Ltd", inActive = "False", notes = "new", flCode = "FL2" });
            var updated = await client.GetJson(Base + code);
            Assert.Equal("Acme Ltd", (string)updated["busName"]);
            Assert.Equal(JTokenType.Null, updated["inactiveDate"].Type);
            // Trimmed because stored notes can carry a trailing newline, as shown above.
            Assert.Equal("new", ((string)updated["notes"]).Trim());
            Assert.Equal("FL2", (string)updated["flCode"]);
            Assert.Equal("", (string)updated["riskLevyCode"]);
            Assert.Equal(JTokenType.Null, updated["cubicRate"].Type);

            // Create on an existing code updates it.
            await client.PostJson(Base + "CreateCustomer", new { custCode = code, busName = "Acme Group", inActive = "False" });
            Assert.Equal("Acme Group", (string)(await client.GetJson(Base + code))["busName"]);

            // An unknown code answers with no customer.
            var unknown = await client.GetAsync(Base + TestApi.NewKey("C"));
            // Read with GetAsync because a missing customer answers 204 with no JSON body.
            Assert.Equal(HttpStatusCode.NoContent, unknown.StatusCode);
        }

        [Fact]
        public async Task The_list_searches_sorts_and_pages()
        {
            var client = Signed(out _);
            var prefix = TestApi.NewKey("Q");
            var codes = new[] { TestApi.NewKey("C"), TestApi.NewKey("C"), TestApi.NewKey("C") };
            // The names end in b, c and a, so any sort by name reorders the codes.
            TestApi.Insert(
                new Strcustr { CustCode = codes[0], BusName = prefix + " b" },
                new Strcustr { CustCode = codes[1], BusName = prefix + " c" },
                new Strcustr { CustCode = codes[2], BusName = prefix + " a" });

            // A lower-cased search still finds the mixed-case prefix. Descending by name gives c,
            // b, a, which is codes 1, 0, 2.
            var desc = await client.GetJson(Base + $"list?quickSearch={prefix.ToLower()}&orderByParam=busName&direction=DESC");
            Assert.Equal(3, (int)desc["totalCount"]);
            Assert.Equal(new[] { codes[1], codes[0], codes[2] }, Codes(desc));

            // The sort parameter is a JSON array, with braces doubled for interpolation. Ascending
            // by name with two rows a page, the pages are (a, b) and (c), so page 2 holds only
            // codes[1]. totalCount still counts all three matches.
            var page2 = await client.GetJson(Base + $"list?quickSearch={prefix}&sort=[{{\"property\":\"busName\",\"direction\":\"ASC\"}}]&limit=2&page=2");
            Assert.Equal(3, (int)page2["totalCount"]);
            Assert.Equal(new[] { codes[1] }, Codes(page2));

            // The quick search also matches on the customer code.
            var byCode = await client.GetJson(Base + $"list?quickSearch={codes[0].ToLower()}");
            Assert.Equal(new[] { codes[0] }, Codes(byCode));
        }

        [Fact]
        public async Task The_list_is_scoped_by_the_managers_role()
        {
            var prefix = TestApi.NewKey("R");
            var sman = TestApi.NewKey("S");
            var vertical = TestApi.NewKey("B");
            var plain = TestApi.User();
            var accountManager = TestApi.User(u => u.IsAccountManager = true);
            var both = TestApi.User(u => { u.IsAccountManager = true; u.IsVerticalManager = true; });
            // The account manager owns salesperson code sman. The dual-role user owns a different
            // sales code and manages the vertical business type. Customer 1 is on sman, customer 2
            // is in the vertical, and customer 3 has neither.
            TestApi.Insert(
                new Itgslspr { SmanCode = sman, SmanName = "Sam", UserId = accountManager.UserId },
                new Itgslspr { SmanCode = TestApi.NewKey("S"), UserId = both.UserId },
                new Itgbusinesstype { BusTypeCode = vertical, Description = "Vertical", ManagerUserId = both.UserId },
                new Strcustr { CustCode = TestApi.NewKey("C"), BusName = prefix + "1", SlsPsnCode = sman },
                new Strcustr { CustCode = TestApi.NewKey("C"), BusName = prefix + "2", BusinessType = vertical },
                new Strcustr { CustCode = TestApi.NewKey("C"), BusName = prefix + "3" });

            async Task<string[]> Names(Igxxusere user) =>
                (await TestApi.Client(user.AuthToken).GetJson(Base + $"list?quickSearch={prefix}&orderByParam=busName"))["results"]
                    .Select(r => (string)r["busName"]).ToArray();

            // A user with no manager flag sees all three customers.
            Assert.Equal(new[] { prefix + "1", prefix + "2", prefix + "3" }, await Names(plain));
            // The account manager sees only the customer on its salesperson code.
            Assert.Equal(new[] { prefix + "1" }, await Names(accountManager));
            // The user with both flags sees only the customer in the business type it manages.
            Assert.Equal(new[] { prefix + "2" }, await Names(both));
        }

        [Fact]
        public async Task A_customer_is_drafted_from_a_lead()
        {
            var client = Signed(out _);
            var lead = new Lead { Companyname = "Lead Co", Streetline1 = "1 Main St", Streetline2 = "Suite 2", Suburb = "Sydney", Statecode = "NSW", Postcode = "2000", Email = "l@x.com", Firstname = "Ann", Lastname = "Lee", Country = "AU", Countryname = "Australia" };
            TestApi.Insert(lead);

            var draft = await client.GetJson(Base + "lead/" + lead.Recno);
            Assert.Equal("Lead Co", (string)draft["busName"]);
            Assert.Equal("Suite 2", (string)draft["address2"]);
            Assert.Equal("Sydney", (string)draft["city"]);
            Assert.Equal("Ann Lee", (string)draft["contact"]);
            Assert.Equal("2000", (string)draft["zip"]);

            // Record number 0 still returns an object, with a null busName.
            var none = await client.GetJson(Base + "lead/0");
            Assert.Equal(JTokenType.Null, none["busName"].Type);
        }

        [Fact]
        public async Task Inactive_dates_are_set_and_cleared()
        {
            var client = Signed(out _);
            var a = TestApi.NewKey("C");
            var b = TestApi.NewKey("C");
            TestApi.Insert(new Strcustr { CustCode = a }, new Strcustr { CustCode = b });
            async Task<JToken> Inactive(string code) => (await client.GetJson(Base + code))["inactiveDate"];

            // The codes go as a quoted, comma-separated list in the query, and both customers get
            // 5 March 2026.
            await client.PutJson(Base + $"customer/markinactive?inactiveDate=2026-03-05&custcode='{a}', '{b}'");
            Assert.Equal(5, (int)(await Inactive(a))["day"]);
            Assert.Equal(3, (int)(await Inactive(b))["month"]);

            // Status 1 clears the inactive date, and status 0 then stamps today's date.
            await client.PostJson(Base + $"ChangeCustomerStatus/{a}/1");
            Assert.Equal(JTokenType.Null, (await Inactive(a)).Type);
            await client.PostJson(Base + $"ChangeCustomerStatus/{a}/0");
            Assert.Equal(DateTime.Now.Day, (int)(await Inactive(a))["day"]);
            // Any value but 0 and 1 changes nothing.
            await client.PostJson(Base + $"ChangeCustomerStatus/{b}/5");
            Assert.Equal(5, (int)(await Inactive(b))["day"]);
        }

        [Fact]
        public async Task A_customers_detail_routes_answer()
        {
            var client = Signed(out _);
            var code = TestApi.NewKey("C");
            // The other customer's rows check that each route filters by code. Of this customer's
            // issues, one has status OPE and one Closed. Its shipments are at stage 2 with status
            // PIC and at stage 5 with status DEL.
            TestApi.Insert(
                new Itgcustisu { CustCode = code, Status = "OPE", Problem = "late" },
                new Itgcustisu { CustCode = code, Status = "Closed", Problem = "lost" },
                new Itgcustisu { CustCode = TestApi.NewKey("C"), Status = "Open" },
                new Strinvce { CustCode = code, InvNo = "I1" },
                new Strinvce { CustCode = TestApi.NewKey("C"), InvNo = "I2" },
                new Address { CustCode = code, Entitytype = 4, Addressname = "Head office" },
                new Contact { CustCode = code, Firstname = "Jo", Status = 1 },
                new Oxcconne { CustCode = code, RefNo = "R1", StageNum = 2, DocStatus = "PIC" },
                new Oxcconne { CustCode = code, RefNo = "R2", StageNum = 5, DocStatus = "DEL" });

            Assert.Equal("Head office", (string)(await client.GetJson(Base + $"customer/address?custcode={code}")).Single()["addressname"]);
            Assert.Equal("Jo", (string)(await client.GetJson(Base + $"customer/contact?custcode={code}")).Single()["firstname"]);
            // Only the OPE issue is counted as open. The Closed one and the other customer's Open
            // issue are not.
            Assert.Equal(1, (int)(await client.GetJson(Base + $"customer/dashboard?custcode={code}"))["openIssues"]);
            // Only the stage 2, PIC shipment is listed.
            Assert.Equal("R1", (string)(await client.GetJson(Base + $"customer/shipment?custcode={code}")).Single()["refNo"]);

            var issues = await client.GetJson(Base + $"customer/issue?custcode={code}");
            // The issue list holds both statuses, late before lost.
            Assert.Equal(new[] { "late", "lost" }, issues["results"].Select(r => (string)r["problem"]));
            // An unknown customer gives a paged result with a total of 0, not an error.
            Assert.Equal(0, (int)(await client.GetJson(Base + "customer/issue?custcode=" + TestApi.NewKey("C")))["totalCount"]);
            Assert.Equal(new[] { "I1" }, (await client.GetJson(Base + $"customer/invoice?custcode={code}"))["results"].Select(r => (string)r["invNo"]));
        }

        [Fact]
        public async Task A_customers_paged_lists_hold_its_rows()
        {
            var client = Signed(out _);
            var code = TestApi.NewKey("C");
            TestApi.Insert(
                new Oxcconne { CustCode = code, Contact = "Jo", RefNo = "R1" },
                new Oxcconne { CustCode = code, Contact = "Al", RefNo = "R2" },
                new Strinvce { CustCode = code, InvNo = "I1" },
                new Itgcustisu { CustCode = code, Status = "Open", Problem = "late" },
                new Itgcustisu { CustCode = code, Status = "Closed", Problem = "lost" },
                new Lead { CustCode = code, Companyname = "L", Country = "AU", Countryname = "Australia" },
                new Deal { CustCode = code, Dealname = "Big deal", Dealownerrecno = "0" },
                new Crmactivity { CustCode = code, Subject = "Call" });

            Assert.Equal(2, (int)(await client.GetJson(Base + $"getConsignmentList?CustCode={code}"))["totalCount"]);
            // The quick search matches the consignment's contact, so "Al" finds only R2.
            Assert.Equal(new[] { "R2" }, (await client.GetJson(Base + $"getConsignmentList?CustCode={code}&quickSearch=Al"))["results"].Select(r => (string)r["refNo"]));
            Assert.Equal(new[] { "I1" }, (await client.GetJson(Base + $"getInvoiceList?custCode={code}"))["results"].Select(r => (string)r["invNo"]));
            // The Status filter keeps the Open issue and drops the Closed one.
            Assert.Equal(new[] { "late" }, (await client.GetJson(Base + $"getIssuesList?custcode={code}&Status=Open"))["results"].Select(r => (string)r["problem"]));
            Assert.Equal(1, (int)(await client.GetJson(Base + $"getLeadList?custCode={code}"))["totalCount"]);
            Assert.Equal(new[] { "Big deal" }, (await client.GetJson(Base + $"getDealList?custcode={code}"))["results"].Select(r => (string)r["dealname"]));
            Assert.Equal(new[] { "Call" }, (await client.GetJson(Base + $"getCrmActivityList?custCode={code}"))["results"].Select(r => (string)r["subject"]));
        }

        [Fact]
        public async Task The_lookup_lists_hold_their_rows()
        {
            var client = Signed(out _);
            var k = TestApi.NewKey("K");
            // Decoys sit beside the matching rows: a GL account of category E, a department of
            // source type X, a second location in the same state, and a second fuel code that
            // starts with k.
            TestApi.Insert(
                new Itgcustclass { ClassCode = k, Description = "class" },
                new Itgcustcategory { CategoryCode = k, Description = "category" },
                new Itgbusinesstype { BusTypeCode = k, Description = "business" },
                new Strtermr { TermsCode = k, TermsDesc = "terms" },
                new Itgslspr { SmanCode = k, SmanName = "manager" },
                new Stxchrtr { AcctNo = k, AcctDesc = "gl", AcctCat = "A" },
                new Stxchrtr { AcctNo = k + "E", AcctDesc = "gl", AcctCat = "E" },
                new Oxvdepor { DepotCode = k, Description = "depot" },
                new Igtllocar { LocCode = k, State = k, Suburb = "One" },
                new Igtllocar { LocCode = k + "2", State = k, Suburb = "Two" },
                new Oxcadmfee { AdmfCode = k, Description = "admin" },
                new Stxinfor { SrcType = "D", SrcKey = k, SrcDesc = "department" },
                new Stxinfor { SrcType = "X", SrcKey = k, SrcDesc = "department" },
                new Oxcrleve { RiskCode = k, Description = "risk" },
                new Oxrflmcr { FlCode = k, Description = "fuel" },
                new Oxrflmcr { FlCode = k + "B", Description = "fuel" },
                new Oxcconne { CustCode = k, RefNo = "quote" });

            // The values under the key that belong to this test.
            async Task<string[]> Rows(string url, string key) =>
                (await client.GetJson(url))["results"].Select(r => (string)r[key]).Where(v => v != null && v.StartsWith(k)).ToArray();

            // Each plain lookup list, after the prefix filter, holds exactly the one row keyed k.
            Assert.Equal(new[] { k }, await Rows(Base + "class/list", "classCode"));
            Assert.Equal(new[] { k }, await Rows(Base + "category/list", "categoryCode"));
            Assert.Equal(new[] { k }, await Rows(Base + "business/list", "busTypeCode"));
            Assert.Equal(new[] { k }, await Rows(Base + "terms/list", "termsCode"));
            // The account manager lookup lists salesperson rows by their code.
            Assert.Equal(new[] { k }, await Rows(Base + "accountManager/list", "smanCode"));
            Assert.Equal(new[] { k }, await Rows(Base + "depot/list", "depotCode"));
            Assert.Equal(new[] { k }, await Rows(Base + "Admin/list", "admfCode"));
            // Only GL accounts of category A, departments of source type D, and one row a state.
            Assert.Equal(new[] { k }, await Rows(Base + "glAccount/list", "acctNo"));
            Assert.Equal(new[] { k }, await Rows(Base + "glDepartment/list", "srcKey"));
            Assert.Equal(new[] { k }, await Rows(Base + "State/list", "state"));
            Assert.Equal(new[] { k }, await Rows(Base + $"risklevy/list?RiskCode={k}", "riskCode"));
            // The fuel levy list has its own route outside Base. Its FlCode filter leaves out k +
            // "B" even though that code starts with k.
            Assert.Equal(new[] { k }, await Rows($"V22/Api/fuellevy/list?FlCode={k}", "flCode"));
            // A page holds as many rows as the limit asks for.
            Assert.Single((await client.GetJson("V22/Api/fuellevy/list?limit=1"))["results"]);
            // The quotes route lists consignment rows for the given customer code.
            Assert.Equal(new[] { k }, await Rows($"V22/Api/Quotes/list?CustCode={k}", "custCode"));
        }

        [Fact]
        public async Task The_address_books_save_and_list()
        {
            var client = Signed(out _);
            var code = TestApi.NewKey("C");

            // The first save has no address name, and the second names its address. Both are
            // billing addresses flagged as default billing.
            await client.PostJson(Base + "SaveCustomerAddressBook", new { custCode = code, entitytype = 4, suburb = "Ryde", isbillingaddress = 1, isDefaultBilling = 1 });
            await client.PostJson(Base + "SaveCustomerAddressBook", new { custCode = code, entitytype = 4, suburb = "Kew", addressname = "HQ", isbillingaddress = 1, isDefaultBilling = 1 });
            // Entity type 1, so this row stays out of the customer address list below.
            await client.PostJson(Base + "SaveCustomerAddressBook", new { custCode = code, entitytype = 1, suburb = "Other" });
            // Ordered by record number on the client so the checks follow save order.
            var list = (await client.GetJson(Base + "GetCustomerAddressList/" + code)).OrderBy(a => (int)a["recno"]).ToList();
            // The name falls back to the suburb; the newest default billing address is the only default.
            Assert.Equal(new[] { "Ryde", "HQ" }, list.Select(a => (string)a["addressname"]));
            Assert.Equal(new[] { 0, 1 }, list.Select(a => (int)a["isdefaultfortype"]));

            // The second address book is a separate store, keyed by id.
            await client.PostJson(Base + "SaveCustomerAddressBook1", new { custCode = code, busName = "Dock", address1 = "1 St" });
            var saved = Assert.Single(await client.GetJson(Base + "GetCustomerAddressList1/" + code));
            // Sending the saved id edits that entry, so the list still holds one row.
            await client.PostJson(Base + "SaveCustomerAddressBook1", new { id = (int)saved["id"], custCode = code, busName = "Dock 2" });
            Assert.Equal("Dock 2", (string)Assert.Single(await client.GetJson(Base + "GetCustomerAddressList1/" + code))["busName"]);
        }

        [Fact]
        public async Task Notes_are_created_listed_edited_and_deleted()
        {
            var client = Signed(out var user);
            var code = TestApi.NewKey("C");

            // The note has a newline, so the view form can be compared with the stored form.
            await client.PostJson(Base + "CreateCustomerNotes", new { custCode = code, note = "first\nline" });
            await client.PostJson(Base + "CreateCustomerNotes", new { custCode = code, note = "second" });
            var asc = await client.GetJson(Base + $"GetCustomerNotesList/{code}/asc");
            Assert.Equal(new[] { "first\nline", "second" }, asc.Select(n => (string)n["note"]));
            // viewNote shows each newline as <Br>, while note keeps it.
            Assert.Equal("first<Br>line", (string)asc[0]["viewNote"]);
            // Creator name and id are taken from the signed-in user.
            Assert.Equal(user.UserName, (string)asc[0]["createdName"]);
            Assert.Equal(user.UserId, (string)asc[0]["createdByUserId"]);

            // Anything but ASC or DESC lists newest first.
            var first = (int)asc[0]["recNo"];
            Assert.Equal(new[] { "second", "first\nline" }, (await client.GetJson(Base + $"GetCustomerNotesList/{code}/undefined")).Select(n => (string)n["note"]));

            // Saving with an existing recNo edits that note.
            await client.PostJson(Base + "CreateCustomerNotes", new { recNo = first, custCode = code, note = "edited" });
            // Deletes the second note by record number, leaving only the edited first one.
            await client.PostJson(Base + $"DeleteCustomerNotesByRecNo/{(int)asc[1]["recNo"]}");
            var left = Assert.Single(await client.GetJson(Base + $"GetCustomerNotesList/{code}/DESC"));
            Assert.Equal("edited", (string)left["note"]);
        }

        [Fact]
        public async Task Budgets_cover_three_years_and_this_years_total_goes_to_the_customer()
        {
            var client = Signed(out _);
            var code = TestApi.NewKey("C");
            var year = DateTime.Now.Year;
            TestApi.Insert(new Strcustr { CustCode = code });

            // With no budgets saved, the list still holds last, this and next year, each with an
            // empty Guid id.
            var empty = await client.GetJson(Base + "GetCustomerBudget/" + code);
            Assert.Equal(new[] { $"{year - 1}", $"{year}", $"{year + 1}" }, empty.Select(b => (string)b["year"]));
            Assert.All(empty, b => Assert.Equal(Guid.Empty, (Guid)b["id"]));

            // Month amounts go as strings.
            await client.PostJson(Base + "saveCustomerBudget", new { custCode = code, year = $"{year}", jan = "100", feb = "20.5" });
            await client.PostJson(Base + "saveCustomerBudget", new { custCode = code, year = $"{year + 1}", jan = "7" });
            // The customer's yearly budget is this year's months only: 100 + 20.5 = 120.5. Next
            // year's 7 is not added.
            Assert.Equal(120.5m, (decimal)(await client.GetJson(Base + code))["yearlyBudget"]);

            // Index 1 is this year, since the list runs last, this, next.
            var saved = (await client.GetJson(Base + "GetCustomerBudget/" + code))[1];
            // Saving with the id replaces the row, so the feb amount not sent is cleared.
            await client.PostJson(Base + "saveCustomerBudget", new { id = (Guid)saved["id"], custCode = code, year = $"{year}", jan = "1" });
            var after = await client.GetJson(Base + "GetCustomerBudget/" + code);
            // Last year has no jan, this year now has 1, and next year keeps 7.
            Assert.Equal(new[] { null, "1", "7" }, after.Select(b => (string)b["jan"]));
            // The yearly total follows the edit and drops from 120.5 to 1.
            Assert.Equal(1m, (decimal)(await client.GetJson(Base + code))["yearlyBudget"]);
        }

        [Fact]
        public async Task The_relationship_report_sums_sales_and_budgets()
        {
            var client = Signed(out _);
            var code = TestApi.NewKey("C");
            var sman = TestApi.NewKey("S");
            TestApi.Insert(
                new Itgslspr { SmanCode = sman, SmanName = "Sam" },
                new Strcustr { CustCode = code, BusName = "Acme", SlsPsnCode = sman, MarketAnalysis = "growing" },
                new Contact { CustCode = code, Firstname = "Jo", Lastname = "Smith", Email = "jo@x.com" },
                new MonthlySalesHistory { CustCode = code, MonthlyPeriod = "2025-03", GrossAmount = 40 },
                new MonthlySalesHistory { CustCode = code, MonthlyPeriod = "2026-03", GrossAmount = 100 },
                new MonthlySalesHistory { CustCode = code, MonthlyPeriod = "2026-08", GrossAmount = 5 },
                new MonthlySalesHistory { CustCode = code, MonthlyPeriod = "2027-01", GrossAmount = 7 },
                new CustomerBudget { Id = Guid.NewGuid(), CustCode = code, Year = "2026", Mar = "30", Dec = "10" },
                new CustomerBudget { Id = Guid.NewGuid(), CustCode = code, Year = "2027", Jan = "7" });

            await client.GetJson(Base + "GenerateCustomerRelationshipReport/2026/03");
            // A report made for another month after it is kept apart.
            await client.GetJson(Base + "GenerateCustomerRelationshipReport/2026/04");
            // The export answers as a file named users.csv.
            var response = await client.GetAsync(Base + "ExportCustomerRelationshipReport/2026/03");
            Assert.Equal("users.csv", response.Content.Headers.ContentDisposition.FileName);
            // Carriage returns are removed so rows split cleanly on newlines.
            var lines = (await response.Content.ReadAsStringAsync()).Replace("\r", "").Split('\n');

            var header = lines[0].Split(',');
            // Calendar-year actuals for 2023 to 2026 come first, then the 2026 budget and the
            // difference between actual and budget.
            Assert.Equal(new[] { "Account Name", "Actual 2023", "Actual 2024", "Actual 2025", "Actual 2026", "Budget 2026", "Act v Bud ($)" }, header.Take(7));
            Assert.Equal("Actual YTD f27", header[10]);
            // Each generated month adds its own presentation and minutes columns.
            Assert.Contains("March 2026 Presentation in Sharepoint", header);
            Assert.Contains("April 2026 Minutes in Sharepoint", header);

            // Column 13 holds the customer code, so it picks out this customer's row.
            var row = lines.Select(l => l.Split(',')).Single(c => c.Length > 13 && c[13] == code);
            // Every row has as many columns as the header.
            Assert.Equal(header.Length, row.Length);
            // The 2026 actual is 100 and the budget 30. Neither the 5 sold in 2026-08 nor the
            // December budget of 10 is counted, and 100 - 30 = 70.
            Assert.Equal(new[] { "Acme", "0", "0", "40", "100", "30", "70" }, row.Take(7));
            // Financial years run July to June: f25 holds 2025-03, f27 holds 2026-08 and 2027-01.
            Assert.Equal(new[] { "0", "40", "100", "12", "17", "-5" }, row.Skip(7).Take(6));
            // Column 14 is the salesperson's name looked up from the sales code, and column 15 is
            // the business name.
            Assert.Equal(new[] { "Sam", "Acme" }, row.Skip(14).Take(2));
            // The contact's first and last name are joined, two empty columns follow, then the
            // email.
            Assert.Equal(new[] { "Jo Smith", "", "", "jo@x.com" }, row.Skip(18).Take(4));
            // The market analysis text ends up in column 30.
            Assert.Equal("growing", row[30]);
        }
    }
}
