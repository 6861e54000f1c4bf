using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using PRIBEVAN.Events;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The workroom's mail and letters: reading the next mail, paging and archiving documents, their close-ups, the newspaper reveal and the reply, the package and the pictures.</summary>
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

		static DocumentItem Document(string name) => (DocumentItem)GameRules<MyChildRules>.Get<GameItem>(name);

		/// <summary>The close-up spawner of the workroom, with the layout prefab of the close-ups in Resources.</summary>
		static WorkroomCloseupSpawner CloseupSpawner()
		{
			foreach (var layout in new[] { "CloseUp_Text", "CloseUp_TitleText" })
			{
				var prefab = new GameObject(layout, typeof(RectTransform));
				var info = prefab.AddComponent<WorkroomCloseupInfo>();
				info.TitleText = new GameObject("Title").AddComponent<TextMeshProUGUI>();
				info.BodyText = new GameObject("Body").AddComponent<TextMeshProUGUI>();
				info.TitleText.transform.SetParent(prefab.transform);
				info.BodyText.transform.SetParent(prefab.transform);
				Resources.Register("Prefabs/DocumentCloseUp/" + layout, prefab);
			}
			var spawner = new GameObject("Closeup", typeof(RectTransform)).AddComponent<WorkroomCloseupSpawner>();
			spawner.ActionRespondButton = new GameObject("Respond");
			spawner.ActionRespondButtonText = Add<TextMeshProUGUI>("RespondText");
			spawner.ActionCloseButton = new GameObject("Close");
			spawner.ActionCloseButtonText = Add<TextMeshProUGUI>("CloseText");
			return spawner;
		}

		[Fact]
		public void AClosedUpDocumentShowsItsTextsAndOffersAnAnswerOnlyWhereItCanBeAnswered()
		{
			var spawner = CloseupSpawner();
			spawner.UpdateActiveGameitem(Document("LetterFromSchool"));
			spawner.SpawnDocument();
			var shown = spawner.GetComponentInChildren<WorkroomCloseupInfo>();
			Assert.Equal("From the school", shown.TitleText.text);
			Assert.Equal("Please answer by the end of the week.", shown.BodyText.text);
			Assert.Equal("Answer", spawner.ActionRespondButtonText.text);
			Assert.True(spawner.ActionRespondButton.activeSelf);
			Assert.False(spawner.ActionCloseButton.activeSelf);

			spawner.UpdateActiveGameitem(Document("AdoptionPapers"));
			spawner.SpawnDocument();
			EngineLoop.Step();
			Assert.Equal("Adoption papers", Assert.Single(spawner.GetComponentsInChildren<WorkroomCloseupInfo>()).TitleText.text);
			Assert.False(spawner.ActionRespondButton.activeSelf);
			Assert.True(spawner.ActionCloseButton.activeSelf);

			spawner.DespawnDocument();
			EngineLoop.Step();
			Assert.Empty(spawner.GetComponentsInChildren<WorkroomCloseupInfo>());
		}

		[Fact]
		public void TheMagnifyingGlassRevealsTheNewspaperWhoseCloseUpAddsAPieceOfCraftingPaper()
		{
			Resources.Register("Art/Documents/NewspaperBlurred", new Texture2D(256, 256));
			var spawner = CloseupSpawner();
			var material = Add<AddNewspaperMaterial>("AddNewspaperMaterial");
			material.closeupSpawner = spawner;
			var closeUp = Add<Button>("CloseUp");
			closeUp.onClick.AddListener(spawner.SpawnDocument);
			closeUp.onClick.AddListener(material.AddMaterial);
			RevealNewspaperController reveal = null;
			var card = HomeActivityTests.ScratchCard(() => reveal.StopRevealing());
			card.BrushMultiplier = 2f;
			var drawing = Add<ActivityDrawing>("ActivityDrawing");
			drawing.colorImage = Add<Image>("Newspaper");
			drawing.paintCard = card;
			var glass = Add<RectTransform>("MagnifyingGlass");
			reveal = HomeActivityTests.PadDriver<RevealNewspaperController>("Workroom", r =>
			{
				Set(r, "_magnifyingGlass", glass);
				Set(r, "_scratchCard", card);
				Set(r, "_closeUpButton", closeUp);
			});
			var newspaper = Document("Newspaper");
			drawing.UpdateDrawingSprites(newspaper);
			spawner.UpdateActiveGameitem(newspaper);
			reveal.ActivateActivity();

			HomeActivityTests.Stick("UIHorizontal", 1f);
			Assert.Equal(0.1f, glass.anchoredPosition.x, 3);
			EngineLoop.Step();
			Assert.True(card.EraseProgress.GetProgress() >= card.EraseThreshold);
			HomeActivityTests.Stick("UIHorizontal", 1f);
			Assert.Equal(0.1f, glass.anchoredPosition.x, 3);
			Assert.Equal(0, GlobalProperties.Get("NewspaperCraftingPieces", 0));
			HomeActivityTests.Press("Enter");
			Assert.Equal("Newspaper", spawner.GetComponentInChildren<WorkroomCloseupInfo>().TitleText.text);
			Assert.Equal(1, GlobalProperties.Get("NewspaperCraftingPieces", 0));
		}
	}
}
