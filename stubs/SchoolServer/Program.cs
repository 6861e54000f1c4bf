// Stand-in of the school server: answers the school edition's requests on 127.0.0.1 from data kept in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;

namespace SchoolServer
{
    /// <summary>
    /// Listens on the address given as the first argument or in SCHOOL_SERVER_URL (the game's base
    /// URL, default http://127.0.0.1:5187/app/v1/) and answers one request at a time. Success bodies
    /// are {"data":...} written without spaces, as the game strips that envelope by position;
    /// errors are {"status":...,"errors":[{code, message, field, validation}]}.
    /// </summary>
    public static class Program
    {
        const string DefaultUrl = "http://127.0.0.1:5187/app/v1/";

        // Error codes: the login handles 11100-11300, 21000 sends the player back to the group choice.
        const int LicenceRefused = 11100, NoCredentials = 11300, NoSuchGroup = 21000, Invalid = 20000, NotFound = 20400;
        const int MessageLimit = 255, UserNameLimit = 100;

        static SchoolData _data;

        public static int Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SCHOOL_SERVER_URL");
            if (string.IsNullOrEmpty(url))
                url = DefaultUrl;
            var baseUri = new Uri(url.EndsWith("/") ? url : url + "/");
            if (!baseUri.IsLoopback)
            {
                Console.Error.WriteLine("The school server stand-in listens on this machine only (127.0.0.1), not " + baseUri.Host);
                return 1;
            }

            _data = SchoolData.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
            string[] basePath = Segments(baseUri.AbsolutePath);

            var listener = new HttpListener();
            listener.Prefixes.Add(baseUri.GetLeftPart(UriPartial.Authority) + "/");
            listener.Start();
            Console.WriteLine("School server stand-in listening on " + baseUri);

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context, basePath);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
            }
        }

        /// <summary>The path's parts; empty parts are dropped, as the game's URLs hold "//".</summary>
        static string[] Segments(string path)
        {
            return path.Split('/', StringSplitOptions.RemoveEmptyEntries);
        }

        static void Answer(HttpListenerContext context, string[] basePath)
        {
            HttpListenerRequest request = context.Request;
            int status;
            string body;
            try
            {
                string[] path = Segments(request.Url.AbsolutePath);
                if (path.Length < basePath.Length || !path.Take(basePath.Length).SequenceEqual(basePath))
                    throw new ApiError(404, NotFound, "No such endpoint", "url", "route");
                (status, object data) = Route(request, path.Skip(basePath.Length).ToArray());
                body = "{\"data\":" + JsonSerializer.Serialize(data, SchoolData.Json) + "}";
            }
            catch (ApiError e)
            {
                status = e.Status;
                body = JsonSerializer.Serialize(new { status = e.Status, errors = new[] { new { code = e.Code, message = e.Message, field = e.Field, validation = e.Validation } } }, SchoolData.Json);
            }

            Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery + " -> " + status);
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        static (int, object) Route(HttpListenerRequest request, string[] path)
        {
            string method = request.HttpMethod;
            string route = string.Join("/", path.Select(p => int.TryParse(p, out _) ? "{id}" : p));

            // The licence server: every login is refused, and nothing else hands out credentials.
            if (route == "login")
            {
                Expect(method, "POST");
                throw new ApiError(401, LicenceRefused, "The licence is not valid", "userLicense", "license");
            }

            string auth = request.Headers["Authorization"];
            string[] credentials = (auth ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (credentials.Length != 2)
                throw new ApiError(401, NoCredentials, "Not logged in", "Authorization", "required");

            NameValueCollection query = request.QueryString;
            switch (route)
            {
                case "supergroups":
                    Expect(method, "GET");
                    return (200, SuperGroups(Bool(query, "withGroups")));
                case "groups":
                    Expect(method, "GET");
                    return (200, Groups(Int(query, "supergroupID", true).Value));
                case "comments":
                    Expect(method, "GET");
                    return (200, Comments(FindGroup(Int(query, "groupID", true).Value)));
                case "comments/message":
                    Expect(method, "POST");
                    return (201, SubmitAnswer(ReadBody<Answer>(request)));
                case "groups/{id}/chat":
                    Group group = FindGroup(int.Parse(path[1]));
                    if (method == "GET")
                        return (200, ChatPage(group, query));
                    Expect(method, "POST");
                    return (201, SubmitChat(group, ReadBody<ChatMessage>(request)));
                case "statistics":
                    if (method == "GET")
                    {
                        int groupId = FindGroup(Int(query, "groupID", true).Value).Id;
                        return (200, _data.Statistics.Where(s => s.GroupID == groupId).ToList());
                    }
                    Expect(method, "POST");
                    return (201, SubmitStatistics(ReadBody<StatisticsEntry>(request)));
                default:
                    throw new ApiError(404, NotFound, "No such endpoint", "url", "route");
            }
        }

        static List<object> SuperGroups(bool withGroups)
        {
            return _data.Supergroups.Select(s => withGroups
                ? (object)new { id = s.Id, name = s.Name, groups = _data.Groups.Where(g => g.SupergroupId == s.Id).ToList() }
                : new { id = s.Id, name = s.Name }).ToList();
        }

        static List<Group> Groups(int superGroupId)
        {
            if (!_data.Supergroups.Any(s => s.Id == superGroupId))
                throw new ApiError(404, NoSuchGroup, "No such school", "supergroupID", "exists");
            return _data.Groups.Where(g => g.SupergroupId == superGroupId).ToList();
        }

        /// <summary>Every comment, answered when the class has sent an answer to it.</summary>
        static List<object> Comments(Group group)
        {
            return _data.Comments.Select(c => (object)new
            {
                id = c.Id,
                title = c.Title,
                question = c.Question,
                answered = _data.Answers.Any(a => a.GroupID == group.Id && a.CommentID == c.Id)
            }).ToList();
        }

        static Answer SubmitAnswer(Answer answer)
        {
            FindGroup(answer.GroupID);
            CheckLength(answer.Message, MessageLimit, "message");
            CheckLength(answer.CreatedBy, UserNameLimit, "createdBy");
            if (answer.CommentID != 0 && !_data.Comments.Any(c => c.Id == answer.CommentID))
                throw new ApiError(404, NotFound, "No such comment", "commentID", "exists");

            answer.Id = SchoolData.NextId(_data.Answers, a => a.Id);
            answer.CreatedAt = DateTime.UtcNow;
            _data.Answers.Add(answer);
            return answer;
        }

        static ChatMessage SubmitChat(Group group, ChatMessage message)
        {
            CheckLength(message.Message, MessageLimit, "message");
            CheckLength(message.CreatedBy, UserNameLimit, "createdBy");

            message.Id = SchoolData.NextId(_data.Chat, m => m.Id);
            message.GroupID = group.Id;
            message.CreatedAt = DateTime.UtcNow;
            _data.Chat.Add(message);
            return message;
        }

        /// <summary>
        /// One page of the class chat in the asked order. page[after]=X starts the page at message X,
        /// page[before]=X ends it there; the answer's page.after / page.before are the ids of the
        /// messages just past either end of the page (null at the end of the chat), the cursors the
        /// game asks with next.
        /// </summary>
        static object ChatPage(Group group, NameValueCollection query)
        {
            int size = Int(query, "page[size]", false) ?? 20;
            if (size < 1)
                throw new ApiError(400, Invalid, "page[size] must be at least 1", "page[size]", "min");
            int? after = Int(query, "page[after]", false);
            int? before = Int(query, "page[before]", false);
            string order = query["order"] ?? "DESC";
            if (order != "DESC" && order != "ASC")
                throw new ApiError(400, Invalid, "order must be ASC or DESC", "order", "in");

            bool desc = order == "DESC";
            var messages = _data.Chat.Where(m => m.GroupID == group.Id).OrderBy(m => desc ? -m.Id : m.Id).ToList();
            // In the asked order, message m comes at or past message x.
            Func<ChatMessage, int, bool> atOrPast = (m, x) => desc ? m.Id <= x : m.Id >= x;

            int start = 0, end = messages.Count;
            if (after != null)
                start = messages.FindIndex(m => atOrPast(m, after.Value)) is int i && i >= 0 ? i : messages.Count;
            if (before != null)
                end = Math.Max(start, messages.FindLastIndex(m => m.Id == before.Value || !atOrPast(m, before.Value)) + 1);
            if (before != null && after == null)
                start = Math.Max(start, end - size);
            else
                end = Math.Min(end, start + size);

            return new
            {
                page = new
                {
                    after = end < messages.Count ? messages[end].Id : (int?)null,
                    before = start > 0 ? messages[start - 1].Id : (int?)null,
                    size
                },
                messages = messages.GetRange(start, end - start)
            };
        }

        static StatisticsEntry SubmitStatistics(StatisticsEntry entry)
        {
            FindGroup(entry.GroupID);
            if (entry.Chapter < 1)
                throw new ApiError(400, Invalid, "chapter must be at least 1", "chapter", "min");
            if (entry.Statistics == null || entry.Statistics.Count == 0)
                throw new ApiError(400, Invalid, "statistics is required", "statistics", "required");

            entry.Id = SchoolData.NextId(_data.Statistics, s => s.Id);
            entry.CreatedAt = DateTime.UtcNow;
            _data.Statistics.Add(entry);
            return entry;
        }

        static Group FindGroup(int id)
        {
            return _data.Groups.FirstOrDefault(g => g.Id == id)
                ?? throw new ApiError(404, NoSuchGroup, "No such class", "groupID", "exists");
        }

        static void Expect(string method, string expected)
        {
            if (method != expected)
                throw new ApiError(405, NotFound, "Method " + method + " not allowed", "method", "in");
        }

        static void CheckLength(string text, int limit, string field)
        {
            if (string.IsNullOrEmpty(text) || text.Length > limit)
                throw new ApiError(400, Invalid, field + " must be 1 to " + limit + " characters", field, "length");
        }

        static T ReadBody<T>(HttpListenerRequest request)
        {
            try
            {
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    return JsonSerializer.Deserialize<T>(reader.ReadToEnd(), SchoolData.Json)
                        ?? throw new JsonException();
            }
            catch (JsonException)
            {
                throw new ApiError(400, Invalid, "The body is not the expected JSON", "body", "json");
            }
        }

        /// <summary>A whole-number query value; null when it is missing and not required.</summary>
        static int? Int(NameValueCollection query, string name, bool required)
        {
            string value = query[name];
            if (value == null && !required)
                return null;
            if (!int.TryParse(value, out int number))
                throw new ApiError(400, Invalid, name + " must be a whole number", name, "integer");
            return number;
        }

        static bool Bool(NameValueCollection query, string name)
        {
            string value = query[name];
            if (value == null)
                return false;
            if (!bool.TryParse(value, out bool flag))
                throw new ApiError(400, Invalid, name + " must be true or false", name, "boolean");
            return flag;
        }

        /// <summary>An answer in the server's error shape.</summary>
        class ApiError : Exception
        {
            public readonly int Status, Code;
            public readonly string Field, Validation;

            public ApiError(int status, int code, string message, string field, string validation) : base(message)
            {
                Status = status;
                Code = code;
                Field = field;
                Validation = validation;
            }
        }
    }
}
