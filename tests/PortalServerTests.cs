// Rules of the server stand-in that the page tests rest on but do not reach: member calls need the
// token login issued, and the Zoom part takes only a JWT signed as the app signs it, for a webinar it knows.
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using DrataVio.STEntities.Request;
using DrataVio.STEntities.Response;
using DrataVio.ViewModel;
using MemberPortalServer;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using Xunit;

namespace DrataVio.Tests
{
    public class PortalServerTests
    {
        static async Task<T> Post<T>(HttpClient http, string path, object body)
        {
            var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            return JsonConvert.DeserializeObject<T>(await (await http.PostAsync(path, content)).Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task MemberCallsNeedTheTokenLoginIssued()
        {
            await using var app = await PortalServer.StartAsync("http://127.0.0.1:0");
            var http = new HttpClient { BaseAddress = new Uri(app.Urls.First() + "/api/") };

            var refused = await Post<ProfileResponse>(http, "getProfile", new ProfileRequest { Access_Token = "made-up", Language = "english" });
            var badLogin = await Post<LoginUserResponse>(http, "login", new LoginUserRequest { Access_Token = "", Email = "member@example.com", Password = "member123" });
            var login = await Post<LoginUserResponse>(http, "login", new LoginUserRequest { Access_Token = "", Email = "member@example.com", Password = "Member123" });
            var profile = await Post<ProfileResponse>(http, "getProfile", new ProfileRequest { Access_Token = login.AccessToken, Language = "english" });

            Assert.Equal(0, refused.Success);
            Assert.Null(refused.User);
            Assert.Equal(0, badLogin.Success);
            Assert.Equal(1, profile.Success);
            Assert.Equal(login.UserId, profile.User.id.ToString());
        }

        [Fact]
        public async Task ZoomTakesOnlyTheAppsTokenForAWebinarItKnows()
        {
            await using var app = await PortalServer.StartAsync("http://127.0.0.1:0");
            string token = LeadershipTwoViewModel.ZoomToken();
            string[] parts = token.Split('.');
            string otherSecret = parts[0] + "." + parts[1] + "." + Base64UrlEncoder.Encode(
                HMACSHA256.HashData(Encoding.UTF8.GetBytes("a secret the app does not use, 32+ bytes"), Encoding.ASCII.GetBytes(parts[0] + "." + parts[1])));
            HttpClient Zoom(string jwt) => new HttpClient
            {
                BaseAddress = new Uri(app.Urls.First() + "/v2/"),
                DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("bearer", jwt) }
            };
            var registrant = new ZoomRegistrantRequest { Email = "member@example.com", FirstName = "Mei Ling", LastName = "Tan" };

            var forged = await Post<ZoomRegistrantResponse>(Zoom(otherSecret), "webinars/85746065432/registrants", registrant);
            var unknown = await Post<ZoomRegistrantResponse>(Zoom(token), "webinars/12345/registrants", registrant);
            var registered = await Post<ZoomRegistrantResponse>(Zoom(token), "webinars/85746065432/registrants", registrant);
            var list = JsonConvert.DeserializeObject<ZoomRegistrantsResponse>(await Zoom(token).GetStringAsync("webinars/85746065432/registrants"));

            Assert.Null(forged.Topic);
            Assert.Null(unknown.Topic);
            Assert.Equal("Weekly BOP webinar", registered.Topic);
            Assert.Equal(new[] { "member@example.com" }, list.Registrants.Select(r => r.Email));
        }
    }
}
