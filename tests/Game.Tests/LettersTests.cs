/*
 * Tests the workroom's mail, letter, lock-box, close-up, newspaper, reply, package and picture
 * components. Each one is built on bare GameObjects and its fields are filled directly or through
 * the base fixture's Set helper. The tests drive them by method calls, Press, stick input and
 * macro lines. Inventories and documents are looked up by rule name, so documents added by a test
 * pass through the same inventories the handlers read. The Handler and CloseupSpawner helpers do
 * the shared wiring. The reveal tests borrow the pad-driver, stick and scratch-card builders of
 * HomeActivityTests.
 */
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
		/// <summary>
		/// The handler is built on an inactive object so that its buttons and texts are wired
		/// before it first runs. Each test reads the button states right after calling
		/// SetActive(true). title and body are set through reflection as public fields of the
		/// concrete type T.
		/// </summary>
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
			// A mail name without the "@Mail" part is refused: Fire returns false and no dialogue
			// starts.
			GlobalProperties.Set("NextMailToRead", "GotJob", true);
			Assert.False(GameEventService.Fire("ReadMail", null));
			Assert.False(DialogueService.Instance.IsActive());

			// With "GotJob@Mail" the event fires, and its Sequence is the part before '@',
			// "GotJob".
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

			// On activation the first document is shown. Left is hidden, and right is shown
			// because the starting document is followed by the added letter.
			Assert.False(letters.leftButton.activeSelf);
			Assert.True(letters.rightButton.activeSelf);
			// RightShift moves onto the letter, which is the last document, so the right button
			// hides.
			letters.RightShift();
			Assert.Equal("LetterFromSchool", documents.Items[letters.currentIndex].Name);
			Assert.False(letters.rightButton.activeSelf);
			// The title is kept to check that the lock box later shows the same letter.
			var shown = letters.title.text;

			// Archiving moves the letter out of the documents and into the lock-room inventory.
			// The lock-box handler shows it with no item to its right.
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
			// Each layout name is registered under Prefabs/DocumentCloseUp/ as a prefab with its
			// title and body texts parented under it. That lets the tests read them from the
			// spawned copy with GetComponentInChildren.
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
			// LetterFromSchool can be answered, so the respond button shows "Answer" and the close
			// button is hidden.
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
			// Spawning a second document replaces the first. Unity destroys objects at the end of
			// the frame, so a Step runs before Assert.Single counts one info. AdoptionPapers then
			// offers close instead of respond.
			EngineLoop.Step();
			Assert.Equal("Adoption papers", Assert.Single(spawner.GetComponentsInChildren<WorkroomCloseupInfo>()).TitleText.text);
			Assert.False(spawner.ActionRespondButton.activeSelf);
			Assert.True(spawner.ActionCloseButton.activeSelf);

			spawner.DespawnDocument();
			// Despawning also needs a frame before no close-up remains.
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
			// The listeners are added in this order, so one click on the close-up button spawns
			// the close-up and then adds the crafting material.
			closeUp.onClick.AddListener(spawner.SpawnDocument);
			closeUp.onClick.AddListener(material.AddMaterial);
			// reveal is declared first so that the scratch card's callback can capture it and call
			// StopRevealing on the controller built afterwards.
			RevealNewspaperController reveal = null;
			var card = HomeActivityTests.ScratchCard(() => reveal.StopRevealing());
			// Doubled so that one frame of stick movement erases past the threshold, as the assert
			// after the Step shows.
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
			// A full right stick moves the glass 0.1 along x, checked to three decimals.
			Assert.Equal(0.1f, glass.anchoredPosition.x, 3);
			EngineLoop.Step();
			Assert.True(card.EraseProgress.GetProgress() >= card.EraseThreshold);
			HomeActivityTests.Stick("UIHorizontal", 1f);
			// A second push leaves the glass at 0.1, so it no longer moves once the newspaper is
			// revealed.
			Assert.Equal(0.1f, glass.anchoredPosition.x, 3);
			Assert.Equal(0, GlobalProperties.Get("NewspaperCraftingPieces", 0));
			// Enter now clicks the close-up button. The newspaper close-up appears and
			// NewspaperCraftingPieces goes from 0 to 1.
			Press("Enter");
			Assert.Equal("Newspaper", spawner.GetComponentInChildren<WorkroomCloseupInfo>().TitleText.text);
			Assert.Equal(1, GlobalProperties.Get("NewspaperCraftingPieces", 0));
		}

		[Fact]
		public void EnterOpensTheNewspaperOnlyWhileItsActivityIsActive()
		{
			var spawner = CloseupSpawner();
			spawner.UpdateActiveGameitem(Document("Newspaper"));
			var button = Add<Button>("Newspaper");
			button.onClick.AddListener(spawner.SpawnDocument);
			var newspaper = HomeActivityTests.PadDriver<NewspaperController>("Workroom", n => Set(n, "_newspaperButton", button));

			// Before ActivateActivity, Enter does not reach the newspaper button and no close-up
			// is spawned.
			Press("Enter");
			Assert.Null(spawner.GetComponentInChildren<WorkroomCloseupInfo>());
			newspaper.ActivateActivity();
			Press("Enter");
			Assert.Equal("Newspaper", spawner.GetComponentInChildren<WorkroomCloseupInfo>().TitleText.text);
		}

		[Fact]
		public void TheMailPileGrowsWithTheLettersInTheDocuments()
		{
			var documents = GameRules<MyChildRules>.Get<GameInventory>("DocumentsInventory", false);
			var top = Add<Image>("Top");
			var under = new[] { Add<Image>("Under0"), Add<Image>("Under1"), Add<Image>("Under2") };
			Create<MailGraphicsController>("Mail", m =>
			{
				Set(m, "_topLevelItem", top);
				Set(m, "_underpapers", under);
			});
			// After one frame with only the starting document, the top paper shows and all three
			// under-papers are hidden.
			EngineLoop.Step();
			Assert.True(top.enabled);
			Assert.All(under, image => Assert.False(image.enabled));

			documents.AddItem("LetterFromSchool");
			documents.AddItem("Newspaper");
			// With three documents only the first under-paper shows. Removing every document hides
			// the top paper too.
			Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(under, image => image.enabled));
			documents.RemoveAllItems();
			Assert.False(top.enabled);
		}

		[Fact]
		public void EnterWritesTheReplyLineByLineAndSendsItOnceWrittenRunningTheLettersMacros()
		{
			var lines = Create<WriteLines>("WriteLines", w =>
			{
				w.TextField = Add<TextMeshProUGUI>("Reply");
				// The event is created here so the test can hook the send button's activation to
				// it.
				w.FinishedWriting = new UnityEvent();
			});
			var send = Add<Button>("SendLetter");
			send.gameObject.SetActive(false);
			send.onClick.AddListener(lines.SendLetter);
			lines.FinishedWriting.AddListener(() => send.gameObject.SetActive(true));
			var clicks = 0;
			var clickLetter = Add<Button>("ClickLetter");
			clickLetter.onClick.AddListener(() => clicks++);
			var write = Add<Button>("WriteLine");
			write.onClick.AddListener(lines.WriteLine);
			var reveal = HomeActivityTests.PadDriver<RevealNewspaperController>("Workroom", r =>
			{
				Set(r, "_writeLinesButton", write);
				Set(r, "_clickLetterButton", clickLetter);
				Set(r, "_sendLetterButton", send);
			});
			// The lines are set up before the activity starts. StopRevealing then moves past the
			// reveal so that StartWritting begins the reply.
			lines.UpdateGameItem(Document("LetterFromSchool"));
			lines.SetupLines();
			reveal.ActivateActivity();
			reveal.StopRevealing();
			reveal.StartWritting();

			// The first Enter clicks the letter once and writes one visible line. That finishes
			// this reply, so FinishedWriting shows the send button, and Hopeful is still 0.
			Press("Enter");
			Assert.Equal(1, clicks);
			Assert.Equal(1, lines.TextField.maxVisibleLines);
			Assert.True(send.gameObject.activeSelf);
			Assert.Equal(0f, GlobalProperties.Get("Hopeful", 0f));
			// The second Enter sends the letter, and its macros raise Hopeful to 0.1. No further
			// line is written and no click is counted, so Enter now goes only to the send button.
			Press("Enter");
			Assert.Equal(0.1f, GlobalProperties.Get("Hopeful", 0f), 3);
			Assert.Equal(1, lines.TextField.maxVisibleLines);
			Assert.Equal(1, clicks);
		}

		[Fact]
		public void MothersPackageShowsWhenItArrivesAndItsOpenedContentFadesAway()
		{
			var unopened = Add<Image>("Unopened");
			var opened = Add<CanvasGroup>("Opened");
			var package = Create<PackageController>("Package", p =>
			{
				Set(p, "_unopenedPackageImage", unopened);
				Set(p, "_openedPackageCanvasGroup", opened);
			});
			package.gameObject.Broadcast<GameLoaded>();
			Assert.False(unopened.enabled);

			// The controller follows the macros' properties. The package shows once it has
			// arrived, and once opened, the opened group is fully visible and interactable.
			ActivityService.Instance.FoundAndRunMacro("set HasMothersPackage true");
			Assert.True(unopened.enabled);
			ActivityService.Instance.FoundAndRunMacro("set HasOpenedMothersPackage true");
			Assert.Equal(1f, opened.alpha);
			Assert.True(opened.interactable);
			// Within sixty frames the opened content fades to alpha 0.
			EngineLoop.RunFrames(60);
			Assert.Equal(0f, opened.alpha, 3);
		}

		[Fact]
		public void ThePicturesArePagedFourAtATimeAndTheChosenOneIsShownClose()
		{
			var album = GameRules<MyChildRules>.Get<GameInventory>("PicturesInventory", false);
			// Four photos are added to what the album already holds. Paging shows five pictures in
			// all, so one was there from the start.
			foreach (var photo in new[] { "Photo2", "Photo3", "Photo4", "Photo5" }) album.AddItem(photo);
			var go = new GameObject("Pictures");
			go.SetActive(false);
			var pictures = go.AddComponent<PicturesHandler>();
			pictures.pictures = new GameObject[4];
			// The slots are created before activation, so the handler fills all four when it first
			// runs.
			for (var slot = 0; slot < 4; slot++) pictures.pictures[slot] = Add<Image>("Picture" + slot).gameObject;
			pictures.pictureCloseUp = Add<Image>("PictureCloseUp");
			pictures.gameObject.SetActive(true);

			Assert.All(pictures.pictures, slot => Assert.True(slot.activeSelf));
			pictures.RightShift();
			// Trace: five pictures give a first page of four and a second page starting at index 4
			// with one picture, Photo5 in slot 0.
			Assert.Equal(4, pictures.currentIndex);
			Assert.Equal(new[] { true, false, false, false }, System.Array.ConvertAll(pictures.pictures, slot => slot.activeSelf));
			var last = pictures.pictures[0].GetComponent<Image>();
			Assert.Equal("Photo5", last.sprite.name);
			// There is no third page, so a second RightShift leaves the index at 4.
			pictures.RightShift();
			Assert.Equal(4, pictures.currentIndex);

			pictures.SetCloseUpImage(last);
			// The close-up receives the very same sprite object as the chosen slot.
			Assert.Same(last.sprite, pictures.pictureCloseUp.sprite);
			pictures.LeftShift();
			// LeftShift returns to index 0, and all four slots show again.
			Assert.Equal(0, pictures.currentIndex);
			Assert.All(pictures.pictures, slot => Assert.True(slot.activeSelf));
		}
	}
}
