// Stand-in for the member-portal API (GlobalData.serviceURL): its store and its rules, over the
// seed data file. Every path HttpRequestHelper builds from ServiceTypes is POST /api/{name} (any
// letter case), except GET /api/country. Member calls need the Access_Token that login issued.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace MemberPortalServer
{
    sealed class Portal
    {
        class Member
        {
            public int Id, CountryId, Upline;
            public string Email, Salt, Hash, FirstName, LastName, Level, Dob, ContactNo, Address, Image;
            public string DevicePushToken = "", DeviceType = "";
        }

        record Log(int Id, int User, string Name, DateTime At);

        const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        static readonly string[] Languages = { "English", "Chinese", "Bahasa" };
        static readonly string[] StoryKeys = { "id", "title", "description", "image", "date", "link", "video", "banner_link" };
        static readonly string[] ToolKeys = { "id", "category", "sub_category", "title", "description", "image", "link", "sound_link", "sound_link_two", "ppt_uploads", "pdf_uploads", "status" };
        static readonly string[] EventKeys = { "id", "title", "event_date", "event_info", "link", "status", "created_at", "updated_at" };
        static readonly string[] MeetingKeys = { "id", "title", "status", "type", "meeting_date", "start_time", "end_time", "total_time", "meeting_info", "image", "link", "zoom_link", "webinar_id" };
        static readonly string[] LeadershipKeys = { "title", "description", "image", "date", "time", "link", "link_to_register", "webinar_id" };
        static readonly HashSet<string> PublicCalls = new(StringComparer.OrdinalIgnoreCase)
            { "login", "register", "country", "uplineUserName", "forgotPassword", "toolsCategoryList", "getUserByUpline", "userLogs" };

        readonly JsonNode[] countries, feeds, meetings, events, categories, tools, leadership, stories;
        readonly List<Member> members;
        readonly List<Log> logs = new();
        readonly HashSet<(int User, long Meeting)> attendance = new();
        readonly Dictionary<string, int> tokens = new();
        string origin = "";
        readonly Dictionary<string, Func<JsonObject, Member, object>> calls;

        public Portal(JsonObject seed)
        {
            JsonNode[] List(string key) => seed[key].AsArray().Select(n => n.DeepClone()).ToArray();
            countries = List("countries");
            feeds = List("feeds");
            meetings = List("meetings");
            events = List("events");
            categories = List("categories");
            tools = List("tools");
            leadership = List("leadership");
            stories = List("stories");
            members = seed["members"].Deserialize<List<Member>>(new JsonSerializerOptions
                { IncludeFields = true, PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower });
            foreach (var l in seed["logs"].AsArray())
                logs.Add(new Log(logs.Count + 1, (int)l["user_id"], Str(l, "name"), Day(l).Add(TimeSpan.Parse(Str(l, "time")))));

            // Dates are kept in the seed as day offsets from the day the server starts.
            string created = DateTime.Now.ToString(DateTimeFormat);
            foreach (var f in feeds.Concat(stories))
                f["date"] = Day(f).ToString("yyyy-MM-dd ") + (Str(f, "time") == "" ? "10:00:00" : Str(f, "time"));
            foreach (var m in meetings)
                m["meeting_date"] = Day(m).ToString(DateTimeFormat);
            foreach (var e in events)
            {
                e["event_date"] = Day(e).ToString(DateTimeFormat);
                e["created_at"] = created;
                e["updated_at"] = created;
            }
            foreach (var l in leadership)
            {
                l["time"] = Day(l).ToString("yyyy-MM-dd ") + Str(l, "time");
                l["date"] = Day(l).ToString(DateTimeFormat);
            }

            calls = new Dictionary<string, Func<JsonObject, Member, object>>(StringComparer.OrdinalIgnoreCase)
            {
                ["login"] = Login,
                ["register"] = Register,
                ["country"] = (b, u) => Ok("Countries", countries.Select(c => Pick(c, "id", "code", "name", "image"))),
                ["uplineUserName"] = (b, u) => ByCode(S(b, "upline")) is Member m
                    ? new { Success = 1, message = m.FirstName + " " + m.LastName } : Fail("upline not found"),
                ["forgotPassword"] = ForgotPassword,
                ["password"] = ChangePassword,
                ["getProfile"] = (b, u) => new { Success = 1, message = "", User = Profile(u) },
                ["device_token"] = DeviceToken,
                ["feeds"] = (b, u) => Ok("Feeds", feeds.Where(f => InLanguage(f, b)).OrderBy(f => (int)f["day"] * -1).Select(f => Pick(f, StoryKeys))),
                ["feedsDetails"] = (b, u) => feeds.FirstOrDefault(x => Str(x, "id") == S(b, "FeedID")) is JsonNode f
                    ? new { Success = 1, message = "", Feed = Pick(f, StoryKeys) } : Fail("feed not found"),
                ["events"] = (b, u) => Events(events.Where(e => (int)e["day"] >= 0).OrderBy(e => (int)e["day"])),
                ["eventsByDate"] = (b, u) => Events(events.Where(e => OnDate(e, S(b, "Date")))),
                ["past"] = (b, u) => Events(events.Where(e => (int)e["day"] < 0).OrderByDescending(e => (int)e["day"])),
                ["getMeetings"] = (b, u) => Meetings(b, m => (int)m["day"] >= 0),
                ["getAllMeetings"] = (b, u) => Meetings(b, m => true),
                ["meetingsByDate"] = (b, u) => Meetings(b, m => OnDate(m, S(b, "Date"))),
                ["meetingAttendanceStatus"] = (b, u) => Attendable(S(b, "ID")) is long id
                    ? new { Success = 1, message = "", status = attendance.Contains((u.Id, id)) } : Fail("meeting not found"),
                ["saveMeetingAttendee"] = SaveAttendee,
                ["LogSave"] = SaveLog,
                ["logs"] = (b, u) => Logs(u.Id),
                ["userLogs"] = (b, u) => ById(S(b, "UserId")) is Member m ? Logs(m.Id) : Fail("user not found"),
                ["getUserByUpline"] = (b, u) => ById(S(b, "UpLine")) is Member m
                    ? Ok("Users", members.Where(x => x.Upline == m.Id).Select(Downline)) : Fail("user not found"),
                ["leadership"] = Leadership,
                ["tools"] = (b, u) => Ok("Tools", tools.Where(t => InLanguage(t, b)).Select(Tool)),
                ["toolsCatSubCatList"] = (b, u) => Ok("Tools", tools.Where(t => InLanguage(t, b)
                    && Str(t, "category") == S(b, "CategoryID") && Str(t, "sub_category") == S(b, "SubCategoryID")).Select(Tool)),
                ["toolsCategoryList"] = ToolCategories,
                ["successStories"] = (b, u) => Ok("Stories", stories.Where(s => Str(s, "user_type").Equals(S(b, "UserType"), StringComparison.OrdinalIgnoreCase))
                    .OrderBy(s => (int)s["day"] * -1).Select(s => Pick(s, StoryKeys.Append("position").ToArray()))),
            };
        }

        public Reply Get(string name)
        {
            return name.Equals("country", StringComparison.OrdinalIgnoreCase) ? Post(name, new JsonObject()) : new Reply(404, Fail("not found"));
        }

        /// <summary>origin: the server's own address as the request reached it, for the links it serves.</summary>
        public Reply Post(string name, JsonObject body, string origin = "")
        {
            if (!calls.TryGetValue(name, out var call))
                return new Reply(404, Fail("unknown service " + name));
            lock (this)
            {
                this.origin = origin;
                Member user = null;
                if (!PublicCalls.Contains(name))
                {
                    string token = S(body, "Access_Token");
                    if (token == null || !tokens.TryGetValue(token, out int id))
                        return new Reply(401, Fail("invalid or missing access token"));
                    user = members.First(m => m.Id == id);
                }
                return new Reply(200, call(body, user));
            }
        }

        #region Members
        object Login(JsonObject b, Member u)
        {
            var m = members.FirstOrDefault(x => x.Email.Equals(S(b, "Email")?.Trim(), StringComparison.OrdinalIgnoreCase));
            if (m == null || Hash(m.Salt, S(b, "Password") ?? "") != m.Hash)
                return Fail("invalid email or password");
            string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
            tokens[token] = m.Id;
            return new { Success = 1, message = "login successful", AccessToken = token, UserId = m.Id.ToString(), CountryID = m.CountryId.ToString(), Levels = m.Level };
        }

        object Register(JsonObject b, Member u)
        {
            string email = S(b, "Email")?.Trim(), password = S(b, "Password");
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password) || string.IsNullOrWhiteSpace(S(b, "FirstName")))
                return Fail("email, password and first name are required");
            if (members.Any(x => x.Email.Equals(email, StringComparison.OrdinalIgnoreCase)))
                return Fail("email already registered");
            var upline = ByCode(S(b, "Upline"));
            if (upline == null)
                return Fail("upline not found");
            if (!int.TryParse(S(b, "CountryID"), out int country) || Country(country) == null)
                return Fail("country not found");
            bool hasDob = DateTime.TryParseExact(S(b, "DateOfBirth"), new[] { "MM/dd/yyyy HH:mm:ss", "yyyy-MM-dd", DateTimeFormat },
                CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dob);
            var m = new Member
            {
                Id = members.Max(x => x.Id) + 1, Email = email, FirstName = S(b, "FirstName").Trim(), LastName = S(b, "LastName") ?? "",
                ContactNo = S(b, "Number") ?? "", Dob = hasDob ? dob.ToString("yyyy-MM-dd") : "", Address = S(b, "HomeAddress") ?? "",
                Image = S(b, "Image") ?? "", CountryId = country, Upline = upline.Id, Level = "EBP"
            };
            SetPassword(m, password);
            members.Add(m);
            return new { Success = 1, message = "registration successful" };
        }

        object ForgotPassword(JsonObject b, Member u)
        {
            var m = members.FirstOrDefault(x => x.Email.Equals(S(b, "email")?.Trim(), StringComparison.OrdinalIgnoreCase));
            if (m == null)
                return Fail("email not found");
            Console.WriteLine($"[mail] to {m.Email}: password reset instructions");
            return new { Success = 1, message = "password reset instructions sent to " + m.Email };
        }

        object ChangePassword(JsonObject b, Member u)
        {
            if (Hash(u.Salt, S(b, "OldPassword") ?? "") != u.Hash)
                return Fail("old password does not match");
            if (string.IsNullOrEmpty(S(b, "NewPassword")))
                return Fail("new password is required");
            SetPassword(u, S(b, "NewPassword"));
            return new { Success = 1, message = "password changed" };
        }

        object DeviceToken(JsonObject b, Member u)
        {
            if (string.IsNullOrEmpty(S(b, "DevicePushToken")))
                return Fail("device token is required");
            u.DevicePushToken = S(b, "DevicePushToken");
            u.DeviceType = S(b, "DeviceType") ?? "";
            return new { Success = 1, message = "device token saved" };
        }

        object Profile(Member m)
        {
            var upline = members.FirstOrDefault(x => x.Id == m.Upline);
            return new
            {
                id = m.Id, first_name = m.FirstName, last_name = m.LastName, email = m.Email, contact_no = m.ContactNo,
                country_code = Str(Country(m.CountryId), "code").TrimStart('+'), dob = m.Dob, address = m.Address,
                upline = upline == null ? "" : upline.Id.ToString(), parent = upline == null ? "" : upline.FirstName + " " + upline.LastName,
                profileImage = m.Image, device_token = m.DevicePushToken
            };
        }

        object Downline(Member m)
        {
            return new
            {
                id = m.Id, first_name = m.FirstName, last_name = m.LastName, email = m.Email, dob = m.Dob, upline = m.Upline.ToString(),
                profileImage = m.Image, child_count = members.Count(x => x.Upline == m.Id), log_count = logs.Count(l => l.User == m.Id)
            };
        }

        object SaveLog(JsonObject b, Member u)
        {
            if (string.IsNullOrWhiteSpace(S(b, "Activity")))
                return Fail("activity is required");
            logs.Add(new Log(logs.Count + 1, u.Id, S(b, "Activity"), DateTime.Now));
            return new { Success = 1, message = "log saved" };
        }

        object Logs(int user)
        {
            return Ok("Logs", logs.Where(l => l.User == user).OrderByDescending(l => l.At)
                .Select(l => new { id = l.Id, name = l.Name, created_at = l.At.ToString(DateTimeFormat) }));
        }

        /// <summary>A member's referral code is the member's id.</summary>
        Member ByCode(string code) => ById(code?.Trim());

        Member ById(string id) => members.FirstOrDefault(m => m.Id.ToString() == id);

        static void SetPassword(Member m, string password)
        {
            m.Salt = Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant();
            m.Hash = Hash(m.Salt, password);
        }

        /// <summary>Hex SHA-256 of salt followed by password.</summary>
        static string Hash(string salt, string password) =>
            Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(salt + password))).ToLowerInvariant();
        #endregion

        #region Catalogue
        object Events(IEnumerable<JsonNode> list) => Ok("Events", list.Select(e => Pick(e, EventKeys)));

        /// <summary>Meetings of the country (when given), access type (Status, unless All) and language.</summary>
        object Meetings(JsonObject b, Func<JsonNode, bool> when)
        {
            string country = S(b, "CountryID"), type = S(b, "Type");
            return Ok("Meetings", meetings.Where(m => when(m) && InLanguage(m, b)
                    && (string.IsNullOrEmpty(country) || Str(m, "country_id") == country)
                    && (string.IsNullOrEmpty(type) || type.Equals("All", StringComparison.OrdinalIgnoreCase) || Str(m, "status").Equals(type, StringComparison.OrdinalIgnoreCase)))
                .OrderBy(m => (int)m["day"]).ThenBy(m => Str(m, "start_time")).Select(m => Pick(m, MeetingKeys)));
        }

        object SaveAttendee(JsonObject b, Member u)
        {
            if (Attendable(S(b, "ID")) is not long id)
                return Fail("meeting not found");
            attendance.Add((u.Id, id));
            return new { Success = 1, message = "attendance saved", status = true };
        }

        /// <summary>A meeting id, or a leadership session's attendance id (MVP1 999998, MVP2 999999).</summary>
        long? Attendable(string id)
        {
            return meetings.Any(m => Str(m, "id") == id) || leadership.Any(l => Str(l, "meeting_id") == id) ? long.Parse(id) : null;
        }

        /// <summary>The sessions of one type in the language: the next one first, then past ones, latest first.</summary>
        object Leadership(JsonObject b, Member u)
        {
            var list = leadership.Where(l => Str(l, "type").Equals(S(b, "Type"), StringComparison.OrdinalIgnoreCase) && InLanguage(l, b))
                .OrderBy(l => (int)l["day"] >= 0 ? (int)l["day"] : 100000 - (int)l["day"]).Select(l => Pick(l, LeadershipKeys)).ToList();
            return new { Success = list.Count > 0 ? 1 : 0, message = list.Count > 0 ? "" : "no records", Leaderships = list };
        }

        /// <summary>A tool as sent: a PDF the seed keeps on this server ("/files/...") gets the server's address.</summary>
        JsonObject Tool(JsonNode t)
        {
            var o = Pick(t, ToolKeys);
            if (Str(o, "pdf_uploads").StartsWith("/"))
                o["pdf_uploads"] = origin + Str(o, "pdf_uploads");
            return o;
        }

        /// <summary>A PDF that a tool links to on this server: one page showing its name; null for any other name.</summary>
        public byte[] File(string name)
        {
            if (!tools.Any(t => Str(t, "pdf_uploads") == "/files/" + name))
                return null;
            string text = $"BT /F1 24 Tf 72 700 Td ({name}) Tj ET";
            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                $"<< /Length {text.Length} >>\nstream\n{text}\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            offsets.ForEach(o => pdf.Append($"{o:D10} 00000 n \n"));
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        object ToolCategories(JsonObject b, Member u)
        {
            string lang = Language(b);
            return Ok("Result", categories.Select(c => new
            {
                category = (long)c["category"], category_name = Str(c["name"], lang),
                subcategories = c["subcategories"].AsArray().Select(s => new { sub_category = (long)s["sub_category"], sub_category_name = Str(s["name"], lang) })
            }));
        }
        #endregion

        #region Helpers
        static object Ok<T>(string key, IEnumerable<T> items) => new Dictionary<string, object> { ["Success"] = 1, ["message"] = "", [key] = items.ToList() };

        static object Fail(string message) => new { Success = 0, message };

        JsonNode Country(int id) => countries.FirstOrDefault(c => (int)c["id"] == id);

        /// <summary>A request value as text (numbers too), or null when missing or null.</summary>
        static string S(JsonObject b, string key) => b[key] is JsonValue v ? v.ToString() : null;

        static string Str(JsonNode n, string key) => n?[key]?.ToString() ?? "";

        static DateTime Day(JsonNode n) => DateTime.Today.AddDays((int)n["day"]);

        static bool OnDate(JsonNode n, string date) => Day(n).ToString("yyyy-MM-dd") == date;

        /// <summary>The request's Language or SelectedLanguage, any case; English when missing or unknown.</summary>
        static string Language(JsonObject b)
        {
            string asked = S(b, "Language") ?? S(b, "SelectedLanguage");
            return Languages.FirstOrDefault(l => l.Equals(asked, StringComparison.OrdinalIgnoreCase)) ?? "English";
        }

        /// <summary>Items without a "lang" are in every language.</summary>
        static bool InLanguage(JsonNode n, JsonObject b) => Str(n, "lang") == "" || Str(n, "lang") == Language(b);

        /// <summary>A copy of the given keys; a key the item lacks is sent as "", never null.</summary>
        static JsonObject Pick(JsonNode n, params string[] keys)
        {
            var o = new JsonObject();
            foreach (var k in keys)
                o[k] = n[k]?.DeepClone() ?? JsonValue.Create("");
            return o;
        }
        #endregion
    }
}
