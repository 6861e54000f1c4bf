/*
 * Tests localised texts, language changes and language downloads. Downloads go to a local HTTP
 * server that a test starts when it needs one. The constructor clears the server environment
 * variable, hooks the Unity log, loads the framework rules and creates the services. A
 * ContentServer picks a free loopback port, serves a manifest and a zipped language bundle from a
 * background thread, and points the AssetBundleService variable at itself. Dispose unhooks the
 * log, closes the server and restores the variable's earlier value. MenuTextTests boots the whole
 * game and checks that menu texts and right-to-left flags follow the language browsed in the
 * settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using PRIBEVAN;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Localised texts, the language change and the language download from the content server.</summary>
    [Collection("Engine")]
    public class LocalisationTests : SceneTest
    {
        /// <summary>
        /// Read when the test object is built, so Dispose can put back the value the process had
        /// before.
        /// </summary>
        readonly string _oldServer = Environment.GetEnvironmentVariable(AssetBundleService.ServerVariable);
        /// <summary>
        /// Only warnings are kept here, while _log keeps every message, so tests can check either
        /// kind.
        /// </summary>
        readonly List<string> _warnings = new();
        readonly List<string> _log = new();
        ContentServer _server;

        public LocalisationTests()
        {
            // Cleared so that only a ContentServer made by the test supplies a server address.
            Environment.SetEnvironmentVariable(AssetBundleService.ServerVariable, null);
            Application.logMessageReceived += OnLog;
            Assert.True(FrameworkRules.Instance.LoadAllRules());
            new GameObject("Services", typeof(DialogueService), typeof(LocalisationService), typeof(AssetBundleService), typeof(ModalService));
        }

        public override void Dispose()
        {
            // The log handler is removed first so that teardown messages are not added to lists of
            // a finished test.
            Application.logMessageReceived -= OnLog;
            _server?.Dispose();
            base.Dispose();
            Environment.SetEnvironmentVariable(AssetBundleService.ServerVariable, _oldServer);
        }

        void OnLog(string message, string stackTrace, LogType type)
        {
            if (type == LogType.Warning) _warnings.Add(message);
            _log.Add(message);
        }

        /// <summary>
        /// Builds a text with its authored content and a listener for the key. The listener loads
        /// the localisation when it wakes, so the text is localised as soon as it is created.
        /// </summary>
        static TextMeshProUGUI LocalisedText(string key, string authored)
        {
            return Create<TextMeshProUGUI>(key, text =>
            {
                text.text = authored;
                var listener = text.gameObject.AddComponent<TextMeshProLocalisationListener>();
                Set(listener, "_localisationKey", key);
                Set(listener, "_forceLocalisationLoadOnAwake", true);
            });
        }

        [Fact]
        public void ChangingTheLanguageChangesALocalisedTextAndIsKept()
        {
            LocalisationService.Instance.ChangeLanguageFull("English");
            var day = LocalisedText("Time_Day_Monday", "Monday");
            Assert.Equal("Monday", day.text);

            LocalisationService.Instance.ChangeLanguageFull("Norwegian");
            Assert.Equal("Mandag", day.text);

            // Trace: the full change to Norwegian is kept, while the prebuilt change to English is
            // not. After reloading the default prefs entry, the language reads Norwegian.
            LocalisationService.Instance.ChangeLanguagePrebuilt("English");
            LocalisationService.SelectDefaultPlayerPrefsEntry();
            Assert.Equal("Norwegian", LocalisationService.GetLanguage());
        }

        [Fact]
        public void AnUnknownKeyIsReportedAndTheAuthoredTextKept()
        {
            LocalisationService.Instance.ChangeLanguageFull("Norwegian");
            var text = LocalisedText("Menu_NoSuchText", "Authored");
            // An unknown key leaves the authored text in place, and the warning names both the key
            // and the language.
            Assert.Equal("Authored", text.text);
            Assert.Contains(_warnings, w => w.Contains("Menu_NoSuchText") && w.Contains("Norwegian"));
        }

        [Fact]
        public void ALanguageIsDownloadedFromTheContentServerThenChosen()
        {
            _server = new ContentServer(Bundle("German", "{\"Time_Day_Monday\": \"Montag\"}"));
            var selection = Create<LanguageSelection>("LanguageSelection", s =>
            {
                s._downloadButton = new GameObject("Download", typeof(Button)).GetComponent<Button>();
                s._confirmButton = new GameObject("Confirm", typeof(Button)).GetComponent<Button>();
                s._buttonGlow = new GameObject("Glow");
            });
            var sizeText = Create<TextMeshProUGUI>("DownloadText");
            sizeText.text = "Download";
            var sizeFetcher = Create<AssetBundleDownloadSizeFetcher>("SizeFetcher", f => f._downloadButtonText = sizeText);
            var day = LocalisedText("Time_Day_Monday", "Monday");
            // Lets the new components finish starting before the language changes.
            EngineLoop.RunUntilIdle();

            LocalisationService.Instance.ChangeLanguagePrebuilt("German");
            // German is not yet downloaded, so choosing it shows the download button.
            Assert.True(selection._downloadButton.gameObject.activeSelf);
            sizeFetcher.GetDownloadSize();
            EngineLoop.RunUntilIdle();
            // The server sends the bundle's byte length as Content-Length, and the fetcher appends
            // its size text to the button's "Download".
            Assert.Equal("Download" + AssetBundleSizeFetcher.GetSizeText(_server.BundleSize), sizeText.text);

            selection.DownloadLanguage();
            EngineLoop.RunUntilIdle();
            // A successful download shows no modal screen and hides the download button.
            // Confirming then applies the German text "Montag".
            Assert.False(ModalService.Instance.IsShowingAnyScreen());
            Assert.False(selection._downloadButton.gameObject.activeSelf);

            selection.ConfirmLanguage();
            Assert.Equal("Montag", day.text);
        }

        [Fact]
        public void AFailedDownloadShowsTheNoInternetScreenInTheChosenLanguage()
        {
            // With no bundle, the server answers /german with 404.
            _server = new ContentServer(null);
            var selection = Create<LanguageSelection>("LanguageSelection", s =>
            {
                s._downloadButton = new GameObject("Download", typeof(Button)).GetComponent<Button>();
                s._buttonGlow = new GameObject("Glow");
            });
            LocalisationService.Instance.ChangeLanguagePrebuilt("German");

            selection.DownloadLanguage();
            EngineLoop.RunUntilIdle();
            Assert.True(ModalService.Instance.IsShowingAnyScreen());
            // The failure shows a modal screen with the German message, keeps the download button,
            // and caches nothing under "german".
            Assert.Contains(_log, line => line.Contains("Die Sprache konnte nicht heruntergeladen werden"));
            Assert.True(selection._downloadButton.gameObject.activeSelf);
            Assert.False(AssetBundleService.Instance.HasAssetBundleCached("german"));
        }

        [Fact]
        public void AtBootAMissingLanguageMustBeDownloadedBeforeTheMenuOpens()
        {
            _server = new ContentServer(Bundle("German", "{\"Time_Day_Monday\": \"Montag\"}"));
            // German is saved as the language before boot, so the game starts in a language it has
            // not downloaded.
            PlayerPrefs.SetString("Language", "German");
            PlayerPrefs.Save();
            var output = new StringWriter();
            var host = new Host.GameHost(output);
            host.Boot();
            host.Enter("!press SchoolSkipLoginButton");
            host.Enter("!press FirstBootCloseButton");
            // After login and the first-boot screen, the main menu still has not appeared. The
            // skip button cannot be pressed, so the download is required.
            Assert.DoesNotContain("main menu", output.ToString());
            host.Enter("!press UpdateSkipButton");
            Assert.Contains("no button called UpdateSkipButton can be pressed", output.ToString());

            host.Enter("!press UpdateDownloadButton");
            // Once downloaded, the menu opens, no update remains for the language rule, and German
            // texts are served.
            Assert.Contains("main menu", output.ToString());
            Assert.False(AssetBundleService.Instance.IsUpdateAvailable(LocalisationService.Instance.LanguageRule));
            Assert.Equal("Montag", LocalisationService.GetText("Time_Day_Monday"));
        }

        [Fact]
        public void AtTheFirstBootAFailedDownloadsErrorBoxClosesAndALanguageDownloadedThenIsNotOfferedAgain()
        {
            _server = new ContentServer(Bundle("German", "{\"Time_Day_Monday\": \"Montag\"}"));
            var output = new StringWriter();
            var host = new Host.GameHost(output);
            host.Boot();
            // Trace: the first left press selects Arabic, which the server answers with 404, and
            // the error box is closed. The second left press selects German, which downloads.
            foreach (var line in new[] { "!press SchoolSkipLoginButton", "!press FirstBootLanguageLeftButton", "!press FirstBootDownloadLanguageButton", "!press ErrorCloseButton",
                "!press FirstBootLanguageLeftButton", "!press FirstBootDownloadLanguageButton", "!press FirstBootCloseButton" }) host.Enter(line);
            Assert.Contains(_log, line => line.Contains("Download of arabic failed"));
            Assert.Contains("main menu", output.ToString());
            // Version 1 is the number the manifest gives for "german".
            Assert.Equal(1, PlayerPrefs.GetInt("AssetBundleVersion_german"));
            Assert.Equal("Montag", LocalisationService.GetText("Time_Day_Monday"));
        }

        static byte[] Bundle(string language, string texts)
        {
            var stream = new MemoryStream();
            // The archive leaves the stream open and is disposed before ToArray, which is when
            // ZipArchive writes its central directory.
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            using (var entry = new StreamWriter(zip.CreateEntry(language + ".json").Open()))
            {
                entry.Write(texts);
            }
            return stream.ToArray();
        }

        /// <summary>The content server stand-in: the manifest and the German bundle over HTTP on 127.0.0.1.</summary>
        sealed class ContentServer : IDisposable
        {
            readonly HttpListener _listener = new();
            readonly byte[] _bundle;

            public long BundleSize => _bundle.Length;

            public ContentServer(byte[] bundle)
            {
                _bundle = bundle;
                var port = FreePort();
                _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                _listener.Start();
                // A background thread does not keep the test process alive.
                new Thread(Serve) { IsBackground = true }.Start();
                Environment.SetEnvironmentVariable(AssetBundleService.ServerVariable, $"http://127.0.0.1:{port}");
            }

            static int FreePort()
            {
                // Binding port 0 lets the operating system choose a free port, which the
                // HttpListener then takes after the probe stops.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                var port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                return port;
            }

            void Serve()
            {
                // Dispose closes the listener. The blocked GetContext then throws one of the
                // caught exceptions, and the thread ends.
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = _listener.GetContext(); }
                    catch (HttpListenerException) { return; }
                    catch (ObjectDisposedException) { return; }
                    // The manifest lists german at version 1, /german returns the bundle, and any
                    // other path, such as a different language, gets 404.
                    var body = context.Request.Url.AbsolutePath switch
                    {
                        "/manifest.json" => Encoding.UTF8.GetBytes("{\"german\": 1}"),
                        "/german" => _bundle,
                        _ => null
                    };
                    // A server built with a null bundle also answers /german with 404.
                    context.Response.StatusCode = body == null ? 404 : 200;
                    if (body != null)
                    {
                        context.Response.ContentLength64 = body.Length;
                        // A HEAD request gets the length with no body, which is enough for a size
                        // query.
                        if (context.Request.HttpMethod != "HEAD") context.Response.OutputStream.Write(body);
                    }
                    context.Response.Close();
                }
            }

            public void Dispose() => _listener.Close();
        }
    }

    /// <summary>The menu's texts in the running start.</summary>
    [Collection("Engine")]
    public class MenuTextTests : Gameplay
    {
        [Fact]
        public void TheSettingsOpenFromTheMainMenuByPressWhereTheMenuTextsFollowTheLanguageBrowsedAndByPadOnTheDeviceRow()
        {
            // The menu label is found by its full scene path because other buttons share the Label
            // name.
            Boot();
            var label = GameObject.Find("MenuCanvas/MenuManager/MainMenu/NewGameButton/Label").GetComponent<TextMeshProUGUI>();
            var title = UnityEngine.Object.FindObjectOfType<TextMeshProGameData>(true).GetComponent<TextMeshProUGUI>();
            var version = GameObject.Find("Version").GetComponent<TextMeshProUGUI>();
            Assert.Equal("New game", label.text);
            // Set to bold so the test can see that the language change resets it to Normal.
            version.fontStyle = FontStyles.Bold;

            Host.Enter("!press SettingsButton");
            Host.Enter("!press SettingsLanguageLeftButton");
            // Browsing left from English gives the Arabic text, and both the label and the title
            // switch to right-to-left.
            Assert.Equal("لعبة جديدة", label.text);
            Assert.True(label.isRightToLeftText);
            Assert.True(title.isRightToLeftText);
            Assert.Equal(FontStyles.Normal, version.fontStyle);

            Host.Enter("!press SettingsExitButton");
            // Leaving the settings shows the main menu again and restores English left-to-right
            // text, so the browsed language is not kept.
            Assert.Equal(1f, GameObject.Find("MainMenu").GetComponent<CanvasGroup>().alpha);
            Assert.Equal("New game", label.text);
            Assert.False(label.isRightToLeftText);
            Assert.False(title.isRightToLeftText);

            Host.Enter("!press MenuControllerButton");
            Host.Enter("!pad DownButton");
            Host.Enter("!pad Enter");
            Host.Enter("!pad LeftButton");
            // Pad input moves to the device row and steps left from it, which turns controller
            // mode off.
            Assert.False(ControllerSelector.instance.useController);
        }
    }
}
