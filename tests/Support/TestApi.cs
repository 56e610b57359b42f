using System.Net.Http.Headers;
using System.Text;
using EntityModel.Models;
using Microsoft.AspNetCore.Mvc.Testing;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.Support
{
    /// <summary>
    /// The program as it starts (its own Program, middleware and controllers), on the PostgreSQL
    /// database that db/setup.sh made. One host for the whole run.
    /// </summary>
    public static class TestApi
    {
        private static readonly WebApplicationFactory<Program> Factory = new WebApplicationFactory<Program>();

        /// <summary>A key no earlier run has used, for the rows a test inserts.</summary>
        public static string NewKey(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();

        public static HttpClient Client(string authToken = null)
        {
            var client = Factory.CreateClient(new WebApplicationFactoryClientOptions { BaseAddress = new Uri("http://localhost/") });
            if (authToken != null)
                client.DefaultRequestHeaders.Add("AuthToken", authToken);
            return client;
        }

        /// <summary>Inserts the rows through the program's own context.</summary>
        public static void Insert(params object[] rows)
        {
            using var ctx = new localdbContext();
            ctx.AddRange(rows);
            ctx.SaveChanges();
        }

        /// <summary>A user row with a token, and the roles given; returns the user.</summary>
        public static Igxxusere User(Action<Igxxusere> set = null, params string[] roles)
        {
            var user = new Igxxusere
            {
                UserId = NewKey("U"),
                UserName = "Test User",
                PassCode = "secret",
                CredExp = "N",
                AccountExp = "N",
                AccountLock = "N",
                EmailAddress = NewKey("e").ToLowerInvariant() + "@example.com",
                AuthToken = Guid.NewGuid().ToString(),
            };
            set?.Invoke(user);
            Insert(user);
            foreach (var role in roles)
                Insert(new Igxxurole { OwnerId = user.UserId, RoleName = role });
            return user;
        }

        /// <summary>A new user with the role signs in through the login route; returns a client with the token it gets.</summary>
        public static async Task<(HttpClient client, Igxxusere user)> SignIn(string loginUrl, string role, Action<Igxxusere> set = null)
        {
            var user = User(u => { u.AuthToken = null; set?.Invoke(u); }, role);
            var login = await Client().PostJson(loginUrl, new { username = user.UserId, password = "secret" });
            Assert.True((bool)login["success"]);
            return (Client((string)login["authDetails"]["authToken"]), user);
        }

        public static async Task<JToken> GetJson(this HttpClient client, string url)
        {
            var response = await client.GetAsync(url);
            return await Read(response);
        }

        public static async Task<JToken> PostJson(this HttpClient client, string url, object body = null)
        {
            var response = await client.PostAsync(url, Body(body));
            return await Read(response);
        }

        public static async Task<JToken> PutJson(this HttpClient client, string url, object body = null)
        {
            var response = await client.PutAsync(url, Body(body));
            return await Read(response);
        }

        private static StringContent Body(object body) =>
            new StringContent(body is string s ? s : Newtonsoft.Json.JsonConvert.SerializeObject(body ?? new { }), Encoding.UTF8, "application/json");

        private static async Task<JToken> Read(HttpResponseMessage response)
        {
            var text = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, $"{(int)response.StatusCode}: {text}");
            return text.Length == 0 ? JValue.CreateNull() : JToken.Parse(text);
        }
    }
}
