/*
 * Drives the login and recovery routes over HTTP against the running program, creating fresh user
 * rows under new keys for each test. The role theory runs once for each login route and the role
 * it requires. It checks that a good pass code yields a token the query-string guard accepts, and
 * that a wrong code or a missing role gets the same refusal. The recovery test runs lookup,
 * pass-code reading, update and re-login in order, since each step reads what the one before left.
 */
using System.Net;
using Newtonsoft.Json.Linq;
using Tests.Support;
using Xunit;

namespace Tests.Api
{
    /// <summary>Depot and driver sign-in, the token guard's query path, and account recovery.</summary>
    public class LoginTests
    {
        [Theory]
        [InlineData("V22/Api/Login/DepotLogin", "ROLE_STOREPERSON")]
        [InlineData("V22/Api/Login/DriverLogin", "ROLE_MOBILE_USER")]
        public async Task Role_login_makes_a_token_and_refuses_a_wrong_pass_code_or_a_missing_role(string url, string role)
        {
            // AuthToken is cleared so that the token asserted below can only have come from the
            // login itself.
            var withRole = TestApi.User(u => { u.AuthToken = null; u.DepotCode = "SYD"; }, role);
            var withoutRole = TestApi.User(u => u.AuthToken = null, "ROLE_OTHER");
            var client = TestApi.Client();

            var ok = await client.PostJson(url, new { username = withRole.UserId, password = "secret" });
            Assert.True((bool)ok["success"]);
            Assert.Equal("SYD", (string)ok["authDetails"]["depotCode"]);
            var token = (string)ok["authDetails"]["authToken"];
            // A fresh client sends no AuthToken header, so this passes only if the guard reads the
            // token from the query string.
            Assert.Equal(HttpStatusCode.OK, (await TestApi.Client().GetAsync("V22/Api/customer/terms/list?AuthToken=" + token)).StatusCode);

            // A user with the role but a wrong code, and a user with the right code but no role,
            // must get identical refusals.
            foreach (var (user, password) in new[] { (withRole, "wrong"), (withoutRole, "secret") })
            {
                var refused = await client.PostJson(url, new { username = user.UserId, password });
                Assert.False((bool)refused["success"]);
                Assert.Equal("Invalid Username or Password OR Role.", (string)refused["message"]);
            }
        }

        [Fact]
        public async Task Recovery_finds_the_user_and_a_new_pass_code_replaces_the_old()
        {
            var user = TestApi.User(u => u.OneTimePasswordCreated = NodaTime.LocalDateTime.FromDateTime(DateTime.Now));
            var client = TestApi.Client();

            // Each SearchLogin call pairs one matching value with one that matches nothing, so a
            // hit on either the user ID or the email is enough.
            Assert.Equal(user.UserId, (string)(await client.GetJson($"V22/Api/Login/SearchLogin/{user.UserId}/nobody@example.com"))["userId"]);
            Assert.Equal(user.UserId, (string)(await client.GetJson($"V22/Api/Login/SearchLogin/nobody/{user.EmailAddress}"))["userId"]);
            Assert.Equal(user.UserId, (string)(await client.GetJson($"V22/Api/Login/SearchLoginByUsername/{user.UserId}"))["userId"]);
            Assert.Equal(user.UserId, (string)(await client.GetJson($"V22/Api/Login/SearchLoginByEmail/{user.EmailAddress}"))["userId"]);
            // GetAsync is called directly because GetJson accepts a 204, turns its empty body into
            // a null token and hides the status.
            Assert.Equal(HttpStatusCode.NoContent, (await client.GetAsync("V22/Api/Login/SearchLoginByUsername/" + TestApi.NewKey("X"))).StatusCode);

            var otp = await client.GetJson($"V22/Api/Login/GetOtp/{user.UserId}");
            Assert.Equal("secret", (string)otp["passCode"]);
            Assert.NotEqual(JTokenType.Null, otp["oneTimePasswordCreated"].Type);

            await client.PutJson("V22/Api/Login/updatePwd", new { userId = user.UserId, passCode = "changed" });

            Assert.True((bool)(await client.PostJson("V22/Api/Login", new { username = user.UserId, password = "changed" }))["success"]);
            Assert.False((bool)(await client.PostJson("V22/Api/Login", new { username = user.UserId, password = "secret" }))["success"]);
            // Changing the pass code also clears the oneTimePasswordCreated value the user was
            // created with.
            Assert.Equal(JTokenType.Null, (await client.GetJson($"V22/Api/Login/GetOtp/{user.UserId}"))["oneTimePasswordCreated"].Type);
        }
    }
}
