/*
 * Exercises the connectivity checker, the version checker and the link components, each test
 * building its own objects in the scene. The connectivity test points the checker at a local
 * address through the NETWORK_CHECK_URL environment variable, first with nothing listening and
 * then with an HttpListener that answers once. It reads the checker's verdict from the engine log,
 * which OnLog collects for as long as the test object lives. The link test swaps Console.Out to
 * capture the addresses the links hand on. Dispose unhooks the log handler and puts the
 * environment variable back, so later tests see the value from before.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The connectivity check, the version check and the links.</summary>
    [Collection("Engine")]
    public class NetworkTests : SceneTest
    {
        /// <summary>
        /// Read at construction so Dispose can restore the earlier value, including null when the
        /// variable was not set.
        /// </summary>
        readonly string _oldCheckUrl = Environment.GetEnvironmentVariable("NETWORK_CHECK_URL");
        readonly List<string> _logs = new List<string>();

        public NetworkTests()
        {
            // Removed again in Dispose; otherwise a finished test's list would keep collecting
            // messages logged by later tests.
            Application.logMessageReceived += OnLog;
        }

        void OnLog(string message, string stackTrace, LogType type) => _logs.Add(message);

        public override void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            Environment.SetEnvironmentVariable("NETWORK_CHECK_URL", _oldCheckUrl);
            base.Dispose();
        }

        /// <summary>Runs frames until the check's answer has come back to the engine's thread.</summary>
        string CheckConnection()
        {
            _logs.Clear();
            // Created first so the checker's answer, which comes back off the engine thread, can
            // be run and logged during a frame.
            new GameObject("MainThreadExecuter").AddComponent<UnityThread>();
            new GameObject("Checker").AddComponent<NetworkConnectivityChecker>().CheckConnection();
            // Polls up to 200 times with a 20 ms sleep and a frame each time, about four seconds
            // in all, and stops at the first message containing "Internet". If none arrives, Find
            // returns null and the caller's assertion fails.
            for (int i = 0; i < 200 && !_logs.Exists(l => l.Contains("Internet")); i++)
            {
                System.Threading.Thread.Sleep(20);
                EngineLoop.Step();
            }
            return _logs.Find(l => l.Contains("Internet"));
        }

        [Fact]
        public void TheConnectivityCheckReportsOnlineOnlyWhenTheAddressAnswersOk()
        {
            // FreePort supplies a port that nothing is listening on yet, so the first check has to
            // fail.
            string url = "http://127.0.0.1:" + SchoolServerFixture.FreePort() + "/";
            Environment.SetEnvironmentVariable("NETWORK_CHECK_URL", url);
            Assert.Equal("Not Connected to Internet", CheckConnection());

            using var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // Answers exactly one request with an empty response, which is all the single check
            // below needs.
            listener.BeginGetContext(result => listener.EndGetContext(result).Response.Close(), null);
            Assert.Equal("Connected to Internet", CheckConnection());
        }

        [Fact]
        public void TheVersionCheckLetsTheBootGoOnWhenTheGameIsUpToDate()
        {
            bool warned = false;
            var checker = Create<OutOfDateVersionChecker>("VersionChecker");
            checker.OnOutOfDate.AddListener(() => warned = true);

            // Runs synchronously here: right after the call the sequence is finished and the
            // out-of-date event has not fired.
            checker.StartSequence();
            Assert.True(checker.IsFinished);
            Assert.False(warned);
        }

        [Fact]
        public void TheLinksHandTheirAddressToTheSystemAndTheAppButtonOpensNothing()
        {
            var printed = new StringWriter();
            var oldOut = Console.Out;
            // The finally block restores the previous writer even if one of the calls throws.
            Console.SetOut(printed);
            try
            {
                var link = Create<OpenURL>("Link", l => Set(l, "_urlToOpen", "https://example.org/help"));
                var overridden = Create<OpenURLWithOverrides>("LinkWithOverrides", l => Set(l, "_urlToOpen", "https://example.org/privacy"));
                link.OpenTheURL();
                overridden.OpenTheURL();
                Create<OpenApp>("OpenApp").OpenURL();
            }
            finally
            {
                Console.SetOut(oldOut);
            }
            // Exactly two non-empty lines are expected, in call order, so the OpenApp button must
            // print nothing.
            Assert.Equal(new[] { "https://example.org/help", "https://example.org/privacy" }, printed.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
