/*
 * Holds two test classes. NotificationTests builds a bare UpperPanel with a header, a text and two
 * images, loads the framework and game rules, and switches localisation to Norwegian, so each
 * shown notification is identified by its translated header. It checks the queue's order and
 * timing, and how a waiting macro ends when its tutorial is cancelled. GameNotificationTests
 * starts a full new game and raises notes, tutorials, mail, memories, alerts and prompts through
 * debug options, console macros and button presses. It checks the text printed for each panel,
 * that no exception appears, and that the panels end closed.
 */
using System;
using Lantaro.MyChild;
using Lantaro.MyChild.Commands;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Notifications queued on their panel are shown one at a time, in the current language, until done or cancelled.</summary>
    [Collection("Engine")]
    public class NotificationTests : SceneTest
    {
        readonly UpperPanel _panel;
        TextMeshProUGUI _header;

        public NotificationTests()
        {
            // The assertions stop the test here if a rule set fails to load, rather than letting
            // it fail later on a missing rule.
            Assert.True(FrameworkRules.Instance.LoadAllRules());
            Assert.True(MyChildRules.Instance.LoadAllRules());
            // Both services are added to one object; LocalisationService.Instance is used on the
            // next line.
            new GameObject("Services", typeof(DialogueService), typeof(LocalisationService));
            LocalisationService.Instance.ChangeLanguageFull("Norwegian");

            // The setup delegate fills the panel's private fields before it starts. The header is
            // kept in a field because every check reads the current notification's title from it.
            _panel = Create<UpperPanel>("UpperPanel", panel =>
            {
                _header = Create<TextMeshProUGUI>("Header", null, panel.gameObject);
                Set(panel, "_contextualHeader", _header);
                Set(panel, "_contextualText", Create<TextMeshProUGUI>("Text", null, panel.gameObject));
                Set(panel, "_contextualImage", Create<Image>("Icon", null, panel.gameObject));
                Set(panel, "_contextualImage2", Create<Image>("Image", null, panel.gameObject));
            });
            // One frame lets the panel and the services start before anything is queued.
            EngineLoop.Step();
        }

        [Fact]
        public void QueuedNotificationsAreShownOneAtATimeByPriorityAndComplete()
        {
            _panel.QueueNotification<TutorialNotification>("Kitchen");
            _panel.QueueNotification<TutorialNotification>("Ball");
            // Queued last, the alert is shown second, ahead of the second tutorial; this is the
            // priority order the test name refers to.
            _panel.QueueNotification<GameAlertNotification>("OutOfTime");
            EngineLoop.Step();
            Assert.True(_panel.HasActivateNotification);
            Assert.Equal("Kjøkken", _header.text);

            // After 160 frames the first tutorial has finished and the alert shows. After 100 more
            // the second tutorial shows, and 160 after that the queue is empty and the panel
            // targets hidden.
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
            // The executor is given its macro name and the number 3, then run as a coroutine on
            // the panel. Its arguments ask for the Journal tutorial notification.
            var queue = new WaitForNotificationExecutor("queue", 3);
            _panel.StartCoroutine(queue.Execute(new[] { "queue", "Tutorial", "Journal" }));
            EngineLoop.Step();
            // The static flag stays true for as long as the macro is waiting for its notification.
            Assert.True(WaitForNotificationExecutor.IsActive);
            Assert.Equal("Dagbok", _header.text);

            // A command on the panel running CancelTutorial, as a close button would. Three frames
            // later both the notification and the waiting macro have ended.
            var cancel = Create<NotificationCommand>("Close", command => Set(command, "_runCommand", "CancelTutorial"), _panel.gameObject);
            cancel.Run();
            EngineLoop.RunFrames(3);
            Assert.False(_panel.HasActivateNotification);
            Assert.False(WaitForNotificationExecutor.IsActive);
        }
    }

    /// <summary>Notes, tutorials, memories, alerts, prompts and mail the game names, shown in the running game from the program.</summary>
    [Collection("Engine")]
    public class GameNotificationTests : Gameplay
    {
        /// <summary>
        /// Each test starts from its own new game.
        /// </summary>
        public GameNotificationTests() => NewGame();

        [Fact]
        public void ANoteAndATutorialFromTheDebugOptionsAreShownAndComplete()
        {
            // Choosing the note and running it are separate debug options; only the run's output
            // is checked.
            Enter("!option Note CraftingMaterial");
            var shown = Enter("!option RunNoteNotification");
            Enter("!option Tutorial MailArrived");
            shown += Enter("!option RunTutorialNotification");

            Assert.Contains("[NotePanel] You can make things from paper and pinecones.", shown);
            Assert.Contains("[UpperPanel] New mail has arrived. | Mail", shown);
            Assert.DoesNotContain("[Exception]", shown);
            // After showing, both panels have closed, and the note icon is back to its default
            // sprite.
            Assert.False(PRIBEVAN.Game.Find<NotePanel>().HasActivateNotification);
            Assert.False(PRIBEVAN.Game.Find<UpperPanel>().HasActivateNotification);
            var icons = PRIBEVAN.Game.Find<NoteIconButton>();
            Assert.Same(icons.DefaultNotIcon, icons.CurrentNoteIcon);
        }

        [Fact]
        public void TheNoteIconCancelsTheNoteShown()
        {
            Enter("!option Note JournalNote");
            // Called directly with only three frames run afterwards, so the note is still showing
            // when its icon is pressed.
            SROptions.Current.RunNoteNotification();
            EngineLoop.RunFrames(3);
            var note = PRIBEVAN.Game.Find<NotePanel>();
            Assert.True(note.HasActivateNotification);

            Enter("!press NoteIconButton");
            Assert.False(note.HasActivateNotification);
            // The icon press both hides the note and cancels its token.
            Assert.True(note.CancellationToken.IsCancelled);
        }

        [Fact]
        public void TheMailIconReadsTheNextMailWhoseDialogueWaitsUntilItIsClosedAndAQueuedMailRunsItsMacros()
        {
            var mail = PRIBEVAN.Game.Find<MailModalPanel>();
            // The mail icon opens the next mail, and the dialogue stays active until the close
            // button is pressed.
            Assert.Contains("[MailPanel] Morning paper | News of the day.", Enter("!press MailIcon"));
            Assert.True(DialogueService.Instance.IsActive());
            Assert.True(mail.HasActivateNotification);

            Enter("!press CloseMailButton");
            Assert.False(DialogueService.Instance.IsActive());
            Assert.False(mail.HasActivateNotification);

            // Queueing GotJob from the console shows it and also runs its macros, which set
            // HasMothersPackage.
            Assert.Contains("[MailPanel] Work | You got the job.", Enter("queue queue Mail GotJob"));
            Assert.True(GlobalProperties.Get<bool>("HasMothersPackage"));
            // Enter is pressed and then an empty line is entered; after that the mail panel no
            // longer has an active notification.
            Press("Enter");
            Enter("");
            Assert.False(mail.HasActivateNotification);
        }

        [Fact]
        public void AMemoryAnOutOfResourceAndAnActivityPromptQueuedFromTheConsoleAreShownOnTheUpperPanelEvenAfterOneWithoutARule()
        {
            // A memory name with no rule is only reported. The notifications queued after it still
            // reach the upper panel, and the panel is closed at the end.
            Assert.Contains("NoSuch can't be found", Enter("queue queue Memory NoSuch"));
            Assert.Contains("[UpperPanel] You remember something. | Memory", Enter("queue queue Memory Remember"));
            Assert.Contains("[UpperPanel] You don't have enough money. | Out of money", Enter("queue queue OutOfResource Money"));
            Assert.Contains("[UpperPanel] Let's play with the ball.", Enter("queue queue ActivityPrompt PlayWithBall"));
            Assert.False(PRIBEVAN.Game.Find<UpperPanel>().HasActivateNotification);
        }
    }
}
