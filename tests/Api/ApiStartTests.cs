/*
 * Drives the running API through TestApi's HTTP client without seeding anything but a user. The
 * login case relies on the user made by TestApi.User signing in with the password "secret". The
 * guard case compares an anonymous client, one sending an unknown token and one sending the user's
 * own token.
 */
using System.Net;
using Tests.Support;
using Xunit;

namespace Tests.Api
{
    /// <summary>The program started as it joins: ping, a CRM login, and the token guard.</summary>
    public class ApiStartTests
    {
        [Fact]
        public async Task Ping_answers_with_the_build_figures()
        {
            var ping = await TestApi.Client().GetJson("V22/Api/ping");

            Assert.False(string.IsNullOrEmpty((string)ping["buildnumber"]));
            Assert.False(string.IsNullOrEmpty((string)ping["buildtime"]));
            Assert.False(string.IsNullOrEmpty((string)ping["startTime"]));
        }

        [Fact]
        public async Task Login_returns_a_token_and_a_wrong_password_is_refused()
        {
            // The token starts null, so the non-empty authToken in the reply comes from this
            // login, and isAccountManager in the reply must echo the flag set here.
            var user = TestApi.User(u => { u.AuthToken = null; u.IsAccountManager = true; });
            var client = TestApi.Client();

            var ok = await client.PostJson("V22/Api/Login", new { username = user.UserId, password = "secret" });
            Assert.True((bool)ok["success"]);
            Assert.Equal(user.UserId, (string)ok["authDetails"]["userId"]);
            Assert.True((bool)ok["authDetails"]["isAccountManager"]);
            Assert.False(string.IsNullOrEmpty((string)ok["authDetails"]["authToken"]));

            var refused = await client.PostJson("V22/Api/Login", new { username = user.UserId, password = "wrong" });
            Assert.False((bool)refused["success"]);
            Assert.Equal("Invalid Username or Password.", (string)refused["message"]);
        }

        [Fact]
        public async Task A_guarded_route_needs_a_known_token()
        {
            var user = TestApi.User();

            // Only the third client, which carries the user's own token, gets through: no token
            // and an unknown token both give 401.
            Assert.Equal(HttpStatusCode.Unauthorized, (await TestApi.Client().GetAsync("V22/Api/customer/terms/list")).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await TestApi.Client("no-such-token").GetAsync("V22/Api/customer/terms/list")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await TestApi.Client(user.AuthToken).GetAsync("V22/Api/customer/terms/list")).StatusCode);
        }
    }
}
