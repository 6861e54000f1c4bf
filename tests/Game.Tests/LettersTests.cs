using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using PRIBEVAN.Events;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The workroom's mail and letters: reading the next mail, paging the documents and archiving one into the lock box.</summary>
	[Collection("Engine")]
	public class LettersTests : MiniGameFixture
	{
		static T Handler<T>(string name) where T : WorkRoomHandler
		{
			var go = new GameObject(name);
			go.SetActive(false);
			var handler = go.AddComponent<T>();
			handler.leftButton = new GameObject("Left");
			handler.rightButton = new GameObject("Right");
			typeof(T).GetField("title").SetValue(handler, Add<Text>("Title"));
			typeof(T).GetField("body").SetValue(handler, Add<Text>("Body"));
			return handler;
		}

		[Fact]
		public void ReadingMailRunsTheMailNamedByNextMailToReadAndRefusesOneWithoutAFile()
		{
			GlobalProperties.Set("NextMailToRead", "GotJob", true);
			Assert.False(GameEventService.Fire("ReadMail", null));
			Assert.False(DialogueService.Instance.IsActive());

			GlobalProperties.Set("NextMailToRead", "GotJob@Mail", true);
			Assert.True(GameEventService.Fire("ReadMail", null));
			Assert.Equal("GotJob", ((ReadMailGameEvent)GameRules<FrameworkRules>.Get<IGameEvent>("ReadMail")).Sequence);
		}

		[Fact]
		public void AnArchivedLetterMovesFromTheDocumentsToTheLockBox()
		{
			var documents = GameRules<MyChildRules>.Get<GameInventory>("DocumentsInventory", false);
			var lockBox = GameRules<MyChildRules>.Get<GameInventory>("LockRoomInventory", false);
			documents.AddItem("LetterFromSchool");
			var letters = Handler<LetterHandler>("Letters");
			var action = new GameObject("Archive");
			action.AddComponent<Image>();
			action.AddComponent<Button>();
			letters.actionButton = action;
			letters.gameObject.SetActive(true);

			Assert.False(letters.leftButton.activeSelf);
			Assert.True(letters.rightButton.activeSelf);
			letters.RightShift();
			Assert.Equal("LetterFromSchool", documents.Items[letters.currentIndex].Name);
			Assert.False(letters.rightButton.activeSelf);
			var shown = letters.title.text;

			letters.ArchiveLetter();
			Assert.False(documents.HaveItem("LetterFromSchool"));
			Assert.True(lockBox.HaveItem("LetterFromSchool"));

			var box = Handler<LockBoxHandler>("LockBox");
			box.gameObject.SetActive(true);
			Assert.Equal(shown, box.title.text);
			Assert.False(box.rightButton.activeSelf);
		}
	}
}
