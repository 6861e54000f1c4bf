/*
 * Tests the photo album and the diary, each in a new game: buttons are pressed and the page
 * spawned under the book's "Page" object is inspected. Which pages exist depends on game state
 * added by macros such as "add item" and "add historical". GlobalProperties records the last page
 * read and whether the diary has unread pages. Page turns are driven by the next and previous
 * buttons, bookmarks, an animated flip, a hand drag and the pad. Favourite frames and the
 * bookshelf's falling books are checked too, and a second class checks that a grouped navigation
 * locks its rooms together.
 */
using System.IO;
using System.Linq;
using Lantaro.MyChild;
using PRIBEVAN;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The photo album and the diary: which pages show, in what order, and turning them.</summary>
	[Collection("Engine")]
	public class BookTests : Gameplay
	{
		/// <summary>The page the book shows: the spawned page's name and its populater.</summary>
		static BookPagePopulater Shown(string book) =>
			GameObject.Find(book + "Page").GetComponentsInChildren<BookPagePopulater>().Single();

		[Fact]
		public void TheAlbumShowsThePagesItsRulesAllowAndTheButtonsTurnThem()
		{
			// NewGame returns the host whose Enter presses buttons by name.
			var host = NewGame();

			// Before any drawing, the album has two pages, the chapter text and then the summary,
			// and the next button is not interactable on the last one.
			host.Enter("!press OpenPhotoAlbumButton");
			Assert.Equal("DiaryChapter(Clone)", Shown("PhotoAlbum").name);
			Assert.Equal("A child came to live with me.", Shown("PhotoAlbum").GetComponentInChildren<TextMeshProUGUI>().text);
			host.Enter("!press PhotoAlbumNextButton");
			Assert.Equal("DiarySummary(Clone)", Shown("PhotoAlbum").name);
			Assert.False(GameObject.Find("PhotoAlbumNextButton").GetComponent<Button>().interactable);

			// Adding Drawing1 puts a drawing page at index 1. Reopening keeps the last page read,
			// 1, which is now the drawing page rather than the summary.
			ActivityService.Instance.FoundAndRunMacro("add item Drawing1");
			host.Enter("!press OpenPhotoAlbumButton");
			Assert.Equal(1, GlobalProperties.Get<int>("Game/LastPageReadPhotoAlbum"));
			var drawing = Shown("PhotoAlbum");
			Assert.Equal("DiaryMonoDrawing(Clone)", drawing.name);
			// A single drawing fills only the first of the page's two image containers.
			Assert.True(drawing.transform.Find("imageContainer1").GetComponent<Image>().enabled);
			Assert.False(drawing.transform.Find("imageContainer2").GetComponent<Image>().enabled);
			// Turning forward reaches the summary at index 2, and the last page read follows it to
			// 2.
			host.Enter("!press PhotoAlbumNextButton");
			Assert.Equal("DiarySummary(Clone)", Shown("PhotoAlbum").name);
			Assert.Equal(2, GlobalProperties.Get<int>("Game/LastPageReadPhotoAlbum"));
		}

		[Fact]
		public void TheDiaryShowsOnlyUnlockedPagesFilledFromTheirRulesAndOpeningItReadsThem()
		{
			var host = NewGame();

			// With no unlocked entries, the diary spawns no page at all.
			host.Enter("!press OpenDiaryButton");
			Assert.Empty(GameObject.Find("DiaryPage").GetComponentsInChildren<BookPagePopulater>());

			// Unlocking entries sets HasUnreadDiary; opening the diary shows the cover page,
			// "History", and clears the flag.
			ActivityService.Instance.FoundAndRunMacro("add historical Coverpage");
			ActivityService.Instance.FoundAndRunMacro("add historical Lebensborn_Child");
			Assert.True(GlobalProperties.Get<bool>("Game/HasUnreadDiary"));
			host.Enter("!press OpenDiaryButton");
			Assert.Equal("History", Shown("Diary").GetComponentInChildren<TextMeshProUGUI>().text);
			Assert.False(GlobalProperties.Get<bool>("Game/HasUnreadDiary"));

			// The second page is filled from the Lebensborn_Child entry (title, text and both
			// images), and the previous button is enabled because this is not the first page.
			host.Enter("!press DiaryNextButton");
			var page = Shown("Diary").transform;
			Assert.Equal("Lebensborn", page.Find("titleField1").GetComponent<TextMeshProUGUI>().text);
			Assert.StartsWith("Children born in the war", page.Find("textField1").GetComponent<TextMeshProUGUI>().text);
			Assert.All(new[] { "imageContainer1", "imageContainer2" }, image => Assert.True(page.Find(image).GetComponent<Image>().enabled));
			Assert.True(GameObject.Find("DiaryPreviousButton").GetComponent<Button>().interactable);
		}

		[Fact]
		public void ABookmarkFlipsBackToItsChapterPageAndIsUnpressableWhileTheBookLacksIt()
		{
			var host = NewGame();
			host.Enter("!press OpenDiaryButton");
			// While the diary has no unlocked pages, the first bookmark cannot be pressed.
			Assert.False(GameObject.Find("DiaryBookmark0").GetComponent<Button>().interactable);

			ActivityService.Instance.FoundAndRunMacro("add historical Coverpage");
			ActivityService.Instance.FoundAndRunMacro("add historical Lebensborn_Child");
			host.Enter("!press OpenDiaryButton");
			host.Enter("!press DiaryNextButton");
			// From index 1, bookmark 0 flips back to index 0, the cover page.
			host.Enter("!press DiaryBookmark0");
			Assert.Equal(0, GameObject.Find("Diary").GetComponent<Book>().Index);
			Assert.Equal("History", Shown("Diary").GetComponentInChildren<TextMeshProUGUI>().text);
		}

		[Fact]
		public void AnAnimatedFlipTurnsThePageWhenReleasedPastTheSpineOnly()
		{
			var host = NewGame();
			host.Enter("!press OpenPhotoAlbumButton");
			var album = GameObject.Find("PhotoAlbum");
			var book = album.GetComponent<Book>();
			var turner = album.GetComponent<BookPageTurner>();

			// FlipForward sets IsFlipping at once; the flip finishes during the frames run by
			// Settle and ends at index 1.
			album.GetComponent<BookAutoFlip>().FlipForward();
			Assert.True(turner.IsFlipping);
			host.Settle();
			Assert.False(turner.IsFlipping);
			Assert.Equal(1, book.Index);
			Assert.Equal("DiarySummary(Clone)", Shown("PhotoAlbum").name);

			// Releasing at half of EndBottomLeft's x leaves the book at index 1. Dragging the same
			// page all the way to EndBottomRight before releasing turns it back to index 0.
			turner.DragLeftPageToPoint(turner.EndBottomLeft);
			turner.UpdateBookLTRToPoint(new Vector3(turner.EndBottomLeft.x / 2, 0, 0));
			turner.ReleasePage();
			Assert.Equal(1, book.Index);
			turner.DragLeftPageToPoint(turner.EndBottomLeft);
			turner.UpdateBookLTRToPoint(turner.EndBottomRight);
			turner.ReleasePage();
			Assert.Equal(0, book.Index);
		}

		[Fact]
		public void ADrawingMadeAFavouriteShowsInTheFirstFrameOnceTheDaysAllowAFrame()
		{
			var host = NewGame();
			ActivityService.Instance.FoundAndRunMacro("add item Drawing1");
			host.Enter("!press OpenPhotoAlbumButton");
			host.Enter("!press PhotoAlbumNextButton");
			var frame = GameObject.Find("FavoriteImage0").GetComponent<Image>();
			// Passing true makes FindObjectsOfType include inactive objects, which is needed
			// because the remove button is inactive at this point and GameObject.Find cannot see
			// it.
			var remove = UnityEngine.Object.FindObjectsOfType<Button>(true).Single(b => b.name == "RemoveFavoriteButton").gameObject;

			// On day 1 no frame is available yet, so the press shows no remove button and leaves
			// the frame off.
			host.Enter("!press AddFavoriteButton");
			Assert.False(remove.activeSelf);
			Assert.False(frame.enabled);

			// From day 29 the press fills only the first frame, FavoriteImage0, with a sprite;
			// pressing remove turns that frame off again.
			GlobalProperties.Set("Day", 29);
			host.Enter("!press AddFavoriteButton");
			Assert.True(remove.activeSelf);
			Assert.True(frame.enabled);
			Assert.NotNull(frame.sprite);
			Assert.False(GameObject.Find("FavoriteImage1").GetComponent<Image>().enabled);

			host.Enter("!press RemoveFavoriteButton");
			Assert.False(frame.enabled);
		}

		[Fact]
		public void WhileTheAlbumIsOpenThePadTurnsItsPagesUntilItIsClosed()
		{
			var host = NewGame();
			// Switching to controller input makes RightButton and LeftButton turn the open album.
			// After Escape closes it, RightButton no longer turns it, and the index stays 0.
			ControllerSelector.instance.useController = true;
			var album = GameObject.Find("PhotoAlbum").GetComponent<Book>();

			host.Enter("!press OpenPhotoAlbumButton");
			Press("RightButton");
			Assert.Equal(1, album.Index);
			Press("LeftButton");
			Assert.Equal(0, album.Index);

			Press("Escape");
			Press("RightButton");
			Assert.Equal(0, album.Index);
		}

		[Fact]
		public void TheBookshelfDropsTheSameBookThreePressesRunningAndABookLosesItsDestroyerOnceItsFallAndSparklesEnd()
		{
			var host = NewGame();
			// Three presses drop three books, all with one name. They stay through a Settle while
			// their fall plays, and FinishedAnim on one lowers the count of BookDestroyer
			// components to 2 at the next Settle.
			for (int i = 0; i < 3; i++) host.Enter("!press BookshelfButton");
			var books = GameObject.Find("Bookshelf").GetComponentsInChildren<BookDestroyer>();
			Assert.Equal(3, books.Length);
			Assert.Single(books.Select(b => b.name).Distinct());

			host.Settle();
			Assert.Equal(3, GameObject.Find("Bookshelf").GetComponentsInChildren<BookDestroyer>().Length);
			books[0].FinishedAnim();
			host.Settle();
			Assert.Equal(2, GameObject.Find("Bookshelf").GetComponentsInChildren<BookDestroyer>().Length);
		}
	}

	/// <summary>A grouped navigation locks and unlocks its rooms together.</summary>
	[Collection("Engine")]
	public class GroupedNavigationTests : Gameplay
	{
		[Fact]
		public void LockingAGroupLocksEachOfItsRoomsAndUnlockingItOpensThemAgain()
		{
			// Locking HideAndSeek locks Livingroom, Bedroom and Kitchen, in the order of the
			// group's Navigations, and the group reports itself locked. Unlocking reopens them,
			// which is checked on Kitchen.
			NewGame();
			var group = GameRules<MyChildRules>.GetAs<INavigation, GroupedNavigation>("HideAndSeek");
			Enter("lock HideAndSeek");
			Assert.Equal(new[] { "Livingroom", "Bedroom", "Kitchen" }, group.Navigations.Where(room => !room.IsUnlocked()).Select(room => room.Name));
			Assert.False(group.IsUnlocked());

			Enter("unlock HideAndSeek");
			Assert.True(group.IsUnlocked());
			Assert.True(GameRules<MyChildRules>.Get<INavigation>("Kitchen").IsUnlocked());
		}
	}
}
