/*
 * Exercises the contact endpoints under V22/Api/contact/ as a signed-in user. Each test works
 * under its own customer code from TestApi.NewKey, and every list it reads is filtered by that
 * code. The first test goes only through Create, which inserts when no recno is sent and updates
 * when one is sent, and also checks the login it makes. The second test seeds rows with
 * TestApi.Insert and then checks ChangeMainContact, ChangeStatus and the filters of the paged
 * list.
 */
using EntityModel.Models;
using Tests.Support;
using Xunit;

namespace Tests.Api
{
    /// <summary>A customer's contacts: create with a login, main contact, status and the lists.</summary>
    public class ContactTests
    {
        private const string Base = "V22/Api/contact/";

        [Fact]
        public async Task A_contact_with_a_login_is_created_and_listed_for_its_customer()
        {
            var client = TestApi.Client(TestApi.User().AuthToken);
            var code = TestApi.NewKey("C");
            var login = TestApi.NewKey("U");

            await client.PostJson(Base + "Create", new { custCode = code, firstname = "Jo", lastname = "Smith", email = "jo@x.com", status = 1, userId = login, password = "pw", depot = "SYD", securityRole = "Customer" });
            await client.PostJson(Base + "Create", new { custCode = code, firstname = "Al", lastname = "Brown", status = 1 });

            var list = await client.GetJson(Base + "ContactListByCustomerRecNo/" + code);
            // The list is not in creation order: Al Brown, made second, comes first.
            Assert.Equal(new[] { "Al Brown", "Jo Smith" }, list.Select(c => (string)c["name"]));
            // list[1] is Jo Smith, the contact made with a login, and its depot, password and
            // security role come back as they were sent.
            Assert.Equal(new[] { "SYD", "pw", "Customer" }, new[] { "depot", "password", "securityRole" }.Select(k => (string)list[1][k]));

            // The login made for the contact signs in with the contact's password.
            var signIn = await TestApi.Client().PostJson("V22/Api/Login", new { username = login, password = "pw" });
            Assert.Equal(login, (string)signIn["authDetails"]["userId"]);

            // Saving again with its recNo updates the contact.
            await client.PostJson(Base + "Create", new { recno = (int)list[0]["recno"], custCode = code, firstname = "Alan", lastname = "Brown", status = 1 });
            Assert.Equal("Alan Brown", (string)(await client.GetJson(Base + "ContactListByCustomerRecNo/" + code))[0]["name"]);
        }

        [Fact]
        public async Task Main_contact_and_status_changes_show_in_the_list()
        {
            var client = TestApi.Client(TestApi.User().AuthToken);
            var code = TestApi.NewKey("C");
            // Ann starts as the main contact. After ChangeMainContact on Bob, her flag reads 0, so
            // the endpoint moves the flag rather than adding a second one.
            var a = new Contact { CustCode = code, Firstname = "Ann", Status = 1, Ismaincontact = 1 };
            var b = new Contact { CustCode = code, Firstname = "Bob", Status = 1 };
            TestApi.Insert(a, b);

            await client.PostJson(Base + $"ChangeMainContact/{b.Recno}");
            await client.PostJson(Base + $"ChangeStatus/{a.Recno}/0");

            var all = await client.GetJson(Base + $"list?custCode={code}");
            // Each tuple is (recno, ismaincontact, status): Ann ends as (0, 0) after her status
            // change to 0, and Bob ends as (1, 1).
            Assert.Equal(new[] { (a.Recno, 0, 0), (b.Recno, 1, 1) }, all["results"].Select(c => ((int)c["recno"], (int)c["ismaincontact"], (int)c["status"])));
            var active = await client.GetJson(Base + $"list?custCode={code}&status=1");
            Assert.Equal(new[] { b.Recno }, active["results"].Select(c => (int)c["recno"]));
            // quickSearch finds Ann by her first name, and the recNo DESC ordering is accepted
            // alongside it.
            var found = await client.GetJson(Base + $"list?custCode={code}&quickSearch=Ann&orderByParam=recNo&direction=DESC");
            Assert.Equal(new[] { a.Recno }, found["results"].Select(c => (int)c["recno"]));

            // The customer row is inserted only now. The lookup from Ann's recno then reaches it
            // through the CustCode they share.
            TestApi.Insert(new Strcustr { CustCode = code, BusName = "Ann's firm" });
            Assert.Equal("Ann's firm", (string)(await client.GetJson(Base + $"GetCustomerByContantRecNo?contantRecNo={a.Recno}"))["busName"]);
        }
    }
}
