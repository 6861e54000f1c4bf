using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Host;
using Lantaro.MyChild.School;
using Newtonsoft.Json.Bson;
using PRIBEVAN;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The school server stand-in, run from its built program on a free loopback port.</summary>
    public sealed class SchoolServerFixture : IDisposable
    {
        readonly Process _server;
        public readonly string Url;

        public SchoolServerFixture()
        {
            Url = "http://127.0.0.1:" + FreePort() + "/app/v1/";
            // tests/Game.Tests/bin/<config>/<tfm>/ -> stubs/SchoolServer/bin/<config>/<tfm>/
            var bin = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            string root = bin.Parent.Parent.Parent.Parent.Parent.FullName;
            string dll = Path.Combine(root, "stubs", "SchoolServer", "bin", bin.Parent.Name, bin.Name, "SchoolServer.dll");
            _server = Process.Start(new ProcessStartInfo("dotnet") { ArgumentList = { dll, Url }, RedirectStandardOutput = true, UseShellExecute = false });
            if (_server.StandardOutput.ReadLine()?.Contains("listening") != true)
            {
                Dispose();
                throw new InvalidOperationException("The school server stand-in did not start: " + dll);
            }
            // Its request log is read away so the program never blocks on a full pipe.
            System.Threading.Tasks.Task.Run(() => _server.StandardOutput.ReadToEnd());
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            _server.Kill();
            _server.WaitForExit();
            _server.Dispose();
        }
    }

    /// <summary>The school edition's screens against the school server stand-in.</summary>
    [Collection("Engine")]
    public class SchoolTests : SceneTest, IClassFixture<SchoolServerFixture>
    {
        readonly string _oldUrl = Environment.GetEnvironmentVariable("SCHOOL_SERVER_URL");
        SchoolNetworkService _service;

        public SchoolTests(SchoolServerFixture server)
        {
            Environment.SetEnvironmentVariable("SCHOOL_SERVER_URL", server.Url);
        }

        public override void Dispose()
        {
            base.Dispose();
            Environment.SetEnvironmentVariable("SCHOOL_SERVER_URL", _oldUrl);
        }

        /// <summary>
        /// The stored school data of a logged-in user, written in the service's own stored form
        /// (its private class, as BSON in Base64) before the service loads it.
        /// </summary>
        internal static void StoreLoggedInUser(DateTime credentialsCreated)
        {
            var type = typeof(SchoolNetworkService).GetNestedType("CachedSchoolNetworkHandlerData", System.Reflection.BindingFlags.NonPublic);
            object data = Activator.CreateInstance(type);
            foreach (var (field, value) in new (string, object)[] { ("License", "TEST-LICENCE"), ("Credentials", "Bearer test"), ("CredentialsCreated", credentialsCreated),
                ("ChosenSuperGroupID", 1), ("ChosenSuperGroupName", "Northfield School"), ("ChosenGroupID", 1), ("ChosenGroupName", "Class 9A"), ("UserName", "Ingrid") })
                type.GetField(field).SetValue(data, value);
            var stream = new MemoryStream();
            using (var writer = new BsonWriter(stream))
                new Newtonsoft.Json.JsonSerializer().Serialize(writer, data);
            AppSettings.SetPlayerPref("OUC_StoredSchoolData", Convert.ToBase64String(stream.ToArray()));
        }

        /// <summary>The school objects of the scene: the modal service, the error handler, the handler and the service.</summary>
        void CreateSchoolServices()
        {
            Create<ModalService>("ModalService");
            var errors = Create<SchoolErrorHandler>("SchoolErrorHandler");
            var handler = Create<SchoolNetworkHandler>("SchoolNetworkHandler");
            _service = Create<SchoolNetworkService>("SchoolNetworkService", s => { Set(s, "_networkHandler", handler); s.errorHandler = errors; });
            EngineLoop.Step();
        }

        static TMP_InputField Input(string name, string text = "")
        {
            var input = new GameObject(name).AddComponent<TMP_InputField>();
            input.text = text;
            return input;
        }

        /// <summary>
        /// Without a server the error handler shows the no-internet screen and the reply stays
        /// open with its button enabled again; a class the server does not hold shows its message.
        /// </summary>
        [Fact]
        public void ServerErrorsAreShownAndTheReplyCanBeSentAgain()
        {
            StoreLoggedInUser(DateTime.UtcNow);
            CreateSchoolServices();
            var send = new GameObject("Send").AddComponent<Button>();
            var reply = Create<WriteChatReply>("WriteChatReply", w =>
            {
                Set(w, "_inputField", Input("Reply", "Hello"));
                Set(w, "_submitButton", send);
                Set(w, "_scrollChat", new GameObject("ScrollChat"));
            });
            var offline = new List<string>();
            _service.errorHandler.OnNoInternetAccess.AddListener(offline.Add);
            string url = Environment.GetEnvironmentVariable("SCHOOL_SERVER_URL");
            Environment.SetEnvironmentVariable("SCHOOL_SERVER_URL", "http://127.0.0.1:" + SchoolServerFixture.FreePort() + "/app/v1/");

            reply.PostChatReply();
            EngineLoop.RunUntilIdle();
            Assert.Single(offline);
            Assert.True(send.interactable);
            Assert.True(reply.gameObject.activeSelf);
            Assert.True(ModalService.Instance.IsShowingAnyScreen());

            ModalService.Instance.CloseErrorScreen();
            Environment.SetEnvironmentVariable("SCHOOL_SERVER_URL", url);
            _service.StoreUserOptions(groupID: 99);
            _service.SubmitStatistics(1, new Dictionary<string, bool> { { "Ch1WarnStrangeWords", true } });
            EngineLoop.RunUntilIdle();
            Assert.True(ModalService.Instance.IsShowingAnyScreen());
            Assert.Single(offline);
        }

        /// <summary>
        /// The licence is checked again on every start: the server's refusal, or no server and
        /// credentials older than 30 days, open the not-logged-in menu.
        /// </summary>
        [Theory]
        [InlineData(true, 0)]
        [InlineData(false, 31)]
        public void TheMenuOpensLoggedOutWhenTheLicenceIsRefusedOrTheCredentialsAreTooOldOffline(bool online, int daysOld)
        {
            if (!online)
                Environment.SetEnvironmentVariable("SCHOOL_SERVER_URL", "http://127.0.0.1:" + SchoolServerFixture.FreePort() + "/app/v1/");
            StoreLoggedInUser(DateTime.UtcNow.AddDays(-daysOld));
            Create<PRIBEVAN.Game>("Game");
            CreateSchoolServices();
            var root = new GameObject("SchoolMenus");
            root.SetActive(false);
            Menu Panel(string name)
            {
                var go = new GameObject(name);
                go.transform.SetParent(root.transform);
                go.SetActive(false);
                return go.AddComponent<Menu>();
            }
            Menu loggedOut = Panel("NotLoggedIn"), setup = Panel("LoggedInNotInitialized"), loggedIn = Panel("LoggedIn");
            var menus = root.AddComponent<SchoolMenuManager>();
            Set(menus, "_canvas", root.AddComponent<Canvas>());
            Set(menus, "_menus", new[] { loggedOut, setup, loggedIn });
            menus._notLoggedInMenu = loggedOut;
            menus._loggedInNotInitializedMenu = setup;
            menus._loggedInMenu = loggedIn;
            root.SetActive(true);
            EngineLoop.Step();

            menus.OpenPrimaryMenu();
            EngineLoop.RunUntilIdle();
            Assert.Same(loggedOut, typeof(MenuManager).GetField("_current", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(menus));
        }
    }

    /// <summary>Through the start, the school menus and the chapter end's statistics.</summary>
    [Collection("Engine")]
    public class SchoolStartTests : Gameplay, IClassFixture<SchoolServerFixture>
    {
        readonly string _oldUrl = Environment.GetEnvironmentVariable("SCHOOL_SERVER_URL");
        readonly string _url;

        public SchoolStartTests(SchoolServerFixture server)
        {
            _url = server.Url;
            Environment.SetEnvironmentVariable("SCHOOL_SERVER_URL", _url);
            WayIn = "!press SchoolPlayButton";
        }

        /// <summary>
        /// A user who logged in today starts a new game while the server can't be reached, so the
        /// offline rule opens the school menu, whose play button goes in; then the server answers.
        /// </summary>
        GameHost NewGameLoggedInOffline()
        {
            SchoolTests.StoreLoggedInUser(DateTime.UtcNow);
            Environment.SetEnvironmentVariable("SCHOOL_SERVER_URL", "http://127.0.0.1:" + SchoolServerFixture.FreePort() + "/app/v1/");
            var host = NewGame();
            Environment.SetEnvironmentVariable("SCHOOL_SERVER_URL", _url);
            return host;
        }

        public override void Dispose()
        {
            base.Dispose();
            Environment.SetEnvironmentVariable("SCHOOL_SERVER_URL", _oldUrl);
        }

        /// <summary>
        /// A user who logged in today starts while the server can't be reached: the offline rule
        /// opens the school menu, whose play button goes to the game menu, covering the school
        /// menus. In the game, once the server answers, the in-game menu shows them again: the user
        /// writes in the class chat, answers a comment and moves to another school's class, which is
        /// stored; the play button goes back to the game. Logged out, a typed licence is refused
        /// and the refusal shows in the login's error box.
        /// </summary>
        [Fact]
        public void TheSchoolMenusRouteAUserByTheStoredLicence()
        {
            NewGameLoggedInOffline();
            Assert.Matches("(?s)school: SchoolMenu\\s.*scene loaded: Loading.*scene loaded: Main", Output.ToString());
            var schoolMenus = UnityEngine.Object.FindObjectOfType<OverlaySchoolCanvas>(true).gameObject;
            Assert.False(schoolMenus.activeSelf);

            Assert.Contains("school: SchoolMenu", Enter("!press SchoolMenuButton"));
            Assert.Matches("school: SchoolChatMenu\\s+Teacher \\| Has everyone finished chapter 1\\? \\| .+\\s+Ingrid \\| Yes, yesterday\\.", Enter("!press SchoolChatButton"));
            Enter("!press ChatWriteButton");
            Enter("!type ChatReplyInput Chapter 2 done!");
            Assert.Matches("Olav \\| Not yet, I will tonight\\. \\| .+\\s+Ingrid \\| Chapter 2 done! \\| ", Enter("!press ChatSendButton"));
            Enter("!press ChatBackButton");
            const string question = "Before next lesson | Write one question you would like to discuss in class.";
            Assert.Contains(question, Enter("!press SchoolCommentsButton"));
            Enter("!press RespondButton");
            Enter("!type AnswerInput Why did she stop talking to her friends?");
            Assert.EndsWith("school: SchoolCommentsMenu", Enter("!press AnswerSendButton").TrimEnd());
            Assert.Contains(question, Enter("!press AnsweredCommentsButton"));
            Enter("!press CommentsBackButton");

            Assert.Contains("SchoolDropdown: Northfield School\n  ClassDropdown: Class 9A", Enter("!press SchoolClassButton").ReplaceLineEndings("\n"));
            Assert.Contains("ClassDropdown: Class 10A", Enter("!choose SchoolDropdown Lakeside School"));
            Assert.Contains("no option Class 9B in ClassDropdown", Enter("!choose ClassDropdown Class 9B"));
            Enter("!press RegisterContinueButton");
            var service = SchoolNetworkService.Instance;
            Assert.Equal((2, 3, "Ingrid"), (service.GetCachedSupergroup(), service.GetCachedGroup(), service.GetCachedUsername()));
            using (var reader = new BsonReader(new MemoryStream(Convert.FromBase64String(AppSettings.GetPlayerPref("OUC_StoredSchoolData", "")))))
                Assert.Equal("Class 10A", (string)Newtonsoft.Json.Linq.JObject.Load(reader)["ChosenGroupName"]);

            Assert.DoesNotContain("scene loaded", Enter("!press SchoolPlayButton"));
            Assert.False(schoolMenus.activeSelf);
            Enter("!press SchoolMenuButton");
            Assert.Contains("school: SchoolLoginMenu", Enter("!press SchoolLogoutButton"));
            Enter("!type LicenceInput ABCD-1234");
            Assert.Contains("school: SchoolLoginMenu\n  LicenceInput: ABCD-1234\n  The licence is not valid", Enter("!press LoginButton").ReplaceLineEndings("\n"));
            Assert.False(SchoolNetworkService.Instance.HasCachedCredentials());
        }

        /// <summary>The fake school's commands, as a developer runs them: a message, the chat and the chapter 1 statistics.</summary>
        [Fact]
        public void TheFakeSchoolsCommandsReachTheServer()
        {
            SchoolTests.StoreLoggedInUser(DateTime.UtcNow);
            Boot("!press FakeSchoolSubmitMessageButton", "!press FakeSchoolGetChatButton", "!press FakeSchoolSubmitStatisticsButton");

            Assert.False(ModalService.Instance.IsShowingAnyScreen());
            var stored = Statistics().Last();
            Assert.Equal(1, (int)stored["chapter"]);
            Assert.Equal(new[] { true, true, true }, stored["statistics"].Children<Newtonsoft.Json.Linq.JProperty>().Select(p => (bool)p.Value));
        }

        /// <summary>The statistics the server holds for the stored user's class.</summary>
        List<Newtonsoft.Json.Linq.JToken> Statistics()
        {
            using var client = new System.Net.Http.HttpClient();
            client.DefaultRequestHeaders.Add("Authorization", "Bearer test");
            return Newtonsoft.Json.Linq.JObject.Parse(client.GetStringAsync(_url + "statistics?groupID=1").Result)["data"].ToList();
        }

        [Fact]
        public void TheChapterEndsStatisticsAreAcceptedForTheClass()
        {
            var host = NewGameLoggedInOffline();
            GlobalProperties.Set("Ch1BackPackBought", true);
            host.Enter("!press EndDayButton");
            host.Enter("!press EndDayButton");
            host.Enter("!press StatisticsContinueButton");
            EngineLoop.RunUntilIdle();

            var stored = Statistics().Last();
            Assert.Equal(1, (int)stored["chapter"]);
            Assert.Equal(3, stored["statistics"].Count());
            Assert.True((bool)stored["statistics"]["Ch1BackPackBought"]);
            Assert.False(ModalService.Instance.IsShowingAnyScreen());
        }
    }
}
