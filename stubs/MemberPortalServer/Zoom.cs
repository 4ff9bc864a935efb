// Stand-in for Zoom's v2 webinar registrants API (GlobalData.zoomServiceURL + "webinars/{id}/registrants"):
// it accepts only a bearer JWT (HS256) signed with the API secret, issued by the API key and not
// expired, as the app's ZoomToken() makes; it knows the seed's webinars and records their registrants.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace MemberPortalServer
{
    sealed class Zoom
    {
        readonly string apiKey;
        readonly byte[] apiSecret;
        readonly Dictionary<string, string> topics = new();
        readonly Dictionary<string, List<JsonObject>> registrants = new();

        public Zoom(JsonObject seed)
        {
            apiKey = seed["api_key"].ToString();
            apiSecret = Encoding.UTF8.GetBytes(seed["api_secret"].ToString());
            foreach (var w in seed["webinars"].AsArray())
            {
                topics[w["id"].ToString()] = w["topic"].ToString();
                registrants[w["id"].ToString()] = new List<JsonObject>();
            }
        }

        /// <summary>Adds the registrant, or updates the one with that email; Zoom's answer carries the topic.</summary>
        public Reply Register(string authorization, string webinar, JsonObject body)
        {
            lock (this)
            {
                var refused = Refuse(authorization, webinar);
                if (refused != null)
                    return refused;
                string email = Field(body, "email");
                // Only a missing email is refused here; Zoom also requires first_name, which this
                // stub lets be empty.
                if (email == "")
                    return new Reply(400, new { code = 300, message = "Validation Failed." });
                var r = registrants[webinar].FirstOrDefault(x => x["email"].ToString().Equals(email, StringComparison.OrdinalIgnoreCase));
                if (r == null)
                {
                    string id = Convert.ToHexString(RandomNumberGenerator.GetBytes(11)).ToLowerInvariant();
                    r = new JsonObject
                    {
                        ["id"] = id, ["email"] = email, ["status"] = "approved",
                        ["create_time"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ"),
                        ["join_url"] = $"https://zoom.example/w/{webinar}?tk={id}"
                    };
                    registrants[webinar].Add(r);
                }
                r["first_name"] = Field(body, "first_name", "FirstName");
                r["last_name"] = Field(body, "last_name", "LastName");
                return new Reply(201, new { id = webinar, registrant_id = r["id"].ToString(), join_url = r["join_url"].ToString(), topic = topics[webinar] });
            }
        }

        public Reply List(string authorization, string webinar)
        {
            lock (this)
            {
                var refused = Refuse(authorization, webinar);
                if (refused != null)
                    return refused;
                var list = registrants[webinar].Select(r => r.DeepClone()).ToList();
                // Every registrant comes back in this one page: page_size stays 30 and
                // next_page_token stays empty whatever the count, whereas Zoom splits longer lists
                // into pages and hands back a token for the next one.
                return new Reply(200, new { page_size = 30, total_records = list.Count, next_page_token = "", registrants = list });
            }
        }

        Reply Refuse(string authorization, string webinar)
        {
            if (!Valid(authorization))
                return new Reply(401, new { code = 124, message = "Invalid access token." });
            if (!registrants.ContainsKey(webinar))
                return new Reply(404, new { code = 3001, message = $"Webinar does not exist: {webinar}." });
            return null;
        }

        /// <summary>"bearer header.payload.signature": HS256 over the first two parts with the secret, iss the key, exp ahead.</summary>
        bool Valid(string authorization)
        {
            if (authorization == null || !authorization.StartsWith("bearer ", StringComparison.OrdinalIgnoreCase))
                return false;
            string[] parts = authorization.Substring(7).Trim().Split('.');
            if (parts.Length != 3)
                return false;
            try
            {
                var header = JsonNode.Parse(Base64Url(parts[0]));
                var payload = JsonNode.Parse(Base64Url(parts[1]));
                byte[] signature = HMACSHA256.HashData(apiSecret, Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]));
                return header["alg"]?.ToString() == "HS256"
                    && CryptographicOperations.FixedTimeEquals(signature, Base64Url(parts[2]))
                    && payload["iss"]?.ToString() == apiKey
                    && payload["exp"] != null && payload["exp"].GetValue<long>() > DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            }
            catch (Exception)
            {
                return false;
            }
        }

        static byte[] Base64Url(string s)
        {
            s = s.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(s.PadRight(s.Length + (4 - s.Length % 4) % 4, '='));
        }

        /// <summary>The first of the given keys the body has (any case), as text; "" if none.</summary>
        static string Field(JsonObject body, params string[] keys)
        {
            return keys.Select(k => body[k]).FirstOrDefault(v => v != null)?.ToString() ?? "";
        }
    }
}
