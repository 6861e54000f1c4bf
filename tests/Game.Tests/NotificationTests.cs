using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Lantaro.MyChild;
using Lantaro.MyChild.Commands;
using PRIBEVAN;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Notifications queued on their panel are shown one at a time, in the current language, until done or cancelled.</summary>
    [Collection("Engine")]
    public class NotificationTests : IDisposable
    {
        readonly string _oldDataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
        readonly string _dataDir = Path.Combine(Path.GetTempPath(), "notification-" + Guid.NewGuid().ToString("N"));
        readonly UpperPanel _panel;
        readonly TextMeshProUGUI _header;

        public NotificationTests()
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", _dataDir);
            EngineLoop.Reset();
            Assert.True(FrameworkRules.Instance.LoadAllRules());
            Assert.True(MyChildRules.Instance.LoadAllRules());
            new GameObject("Services", typeof(DialogueService), typeof(LocalisationService));
            LocalisationService.Instance.ChangeLanguageFull("Norwegian");

            var panelObject = new GameObject("UpperPanel");
            panelObject.SetActive(false);
            _panel = panelObject.AddComponent<UpperPanel>();
            _header = Child<TextMeshProUGUI>(panelObject, "Header");
            Set(_panel, "_contextualHeader", _header);
            Set(_panel, "_contextualText", Child<TextMeshProUGUI>(panelObject, "Text"));
            Set(_panel, "_contextualImage", Child<Image>(panelObject, "Icon"));
            Set(_panel, "_contextualImage2", Child<Image>(panelObject, "Image"));
            panelObject.SetActive(true);
            EngineLoop.Step();
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", _oldDataDir);
            if (Directory.Exists(_dataDir)) Directory.Delete(_dataDir, true);
        }

        static T Child<T>(GameObject parent, string name) where T : Component
        {
            var child = new GameObject(name, typeof(T));
            child.transform.SetParent(parent.transform);
            return child.GetComponent<T>();
        }

        static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

        [Fact]
        public void QueuedNotificationsAreShownOneAtATimeByPriorityAndComplete()
        {
            _panel.QueueNotification<TutorialNotification>("Kitchen");
            _panel.QueueNotification<TutorialNotification>("Ball");
            _panel.QueueNotification<GameAlertNotification>("OutOfTime");
            EngineLoop.Step();
            Assert.True(_panel.HasActivateNotification);
            Assert.Equal("Kjøkken", _header.text);

            EngineLoop.RunFrames(160);
            Assert.Equal("Tid", _header.text);
            EngineLoop.RunFrames(100);
            Assert.Equal("Ball", _header.text);
            EngineLoop.RunFrames(160);
            Assert.False(_panel.HasActivateNotification);
            Assert.False(_panel.TargetState);
        }

        [Fact]
        public void AQueueMacroWaitsForItsNotificationUntilTheTutorialIsCancelled()
        {
            var queue = new WaitForNotificationExecutor("queue", 3);
            _panel.StartCoroutine(queue.Execute(new[] { "queue", "Tutorial", "Journal" }));
            EngineLoop.Step();
            Assert.True(WaitForNotificationExecutor.IsActive);
            Assert.Equal("Dagbok", _header.text);

            var button = Child<Button>(_panel.gameObject, "Close");
            button.gameObject.SetActive(false);
            var cancel = button.gameObject.AddComponent<NotificationCommand>();
            Set(cancel, "_runCommand", "CancelTutorial");
            button.gameObject.SetActive(true);
            cancel.Run();
            EngineLoop.RunFrames(3);
            Assert.False(_panel.HasActivateNotification);
            Assert.False(WaitForNotificationExecutor.IsActive);
        }
    }
}
