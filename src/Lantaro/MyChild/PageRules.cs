/*
 * Defines diary page rules: an abstract PageRule with background, index, priority and comparison,
 * a DiaryBook layer adding a chapter number and a visibility test, and four concrete page kinds.
 * Text pages are always shown and expose their text for localisation. Photo and drawing pages
 * validate their item names against loaded GameItem rules during post-processing and are shown
 * only when the player's inventory holds at least one of their items. The static helpers check
 * item names and pick a drawing's image resource; on any problem they log and return an empty
 * string.
 */
using PRIBEVAN.Storage;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using DialogueModel.TextFiles;
using PRIBEVAN;
using JetBrains.Annotations;
using Model;
using Lantaro.MyChild.Model;

namespace Lantaro.MyChild
{
	[DataModel(1,
			   DataModelMode.Auto
			  )]
	public abstract class PageRule : AbstractRule, IPriority, System.IComparable<PageRule>, ILocaliseable
	{
		public abstract int Priority { get; }

		public abstract int CompareTo(PageRule other);
		
		[JsonProperty] public string Background { get; protected set; }
		[JsonProperty] public int Index { get; protected set; }

		/// <summary>
		/// Sets the shared fields that the Create factories leave unset; because the parameter is
		/// ref PageRule, the caller must pass a variable typed as PageRule, not as a subclass.
		/// </summary>
		public static void FillOutPageFields(string name, string background, int index,
											 ref PageRule pageRule)
		{
			pageRule.Name = name;
			pageRule.Background = background;
			pageRule.Index = index;
		}

		public virtual List<LocaliseableText> GetTextsForLocalising()
		{
			return new List<LocaliseableText>();
		}
		/// <summary>
		/// Returns the name unchanged when a GameItem of that name exists and its ItemType is in
		/// validTypes. Otherwise it logs and returns an empty string, so callers that store the
		/// result lose the bad name.
		/// </summary>
		public static string GetValidatedGameItemName(PageRule rule, string gameitemName, List<ItemType> validTypes)
		{
			if (string.IsNullOrEmpty(gameitemName))
			{
				Log.Error("Diary",
						  rule.GetType().Name + " " + rule.Name + " has blank item provided");
				return "";
			}

			// Names of all items of a valid type, used only as candidates for the closest-match
			// hint in the error below.
			string[] validnames = MyChildRules.Get<GameItem>()
									  .Where(t => validTypes.Contains(t.ItemType))
									  .Select(t => t.Name).ToArray();
			if (!MyChildRules.Contains<GameItem>(gameitemName))
			{
				Log.Error("Diary",
						  rule.GetType().Name + " " + rule.Name + " can't find item " +
						  gameitemName + ". Closes match is " +
						  RuleUtil.FindClosestMatch(gameitemName, validnames));
				return "";
			}

			GameItem itemFromRule = MyChildRules.Get<GameItem>(gameitemName, false);
			if (!validTypes.Contains(itemFromRule.ItemType))
			{
				// The expected types are joined with bars; for {Drawing, FindableDrawing},
				// Aggregate builds "Drawing|FindableDrawing|" and TrimEnd drops the final bar.
				Log.Error("Diary",
						  rule.GetType().Name + " " + rule.Name + " invalid item " +
						  gameitemName + " of type " +
						  itemFromRule.ItemType.ToString() +
						  ". Was expecting " + validTypes.Aggregate("",
																	(s, type) =>
																		s + type + "|")
														 .TrimEnd('|'));
				return "";
			}

			return gameitemName;
		}

		/// <summary>
		/// Drawing items give their colour image and FindableDrawing items their up-close image; a
		/// failed cast or any other item type logs and returns an empty string.
		/// </summary>
		public static string GetResourcesFromDrawing(GameItem gameItem)
		{
			if (gameItem.ItemType == ItemType.Drawing)
			{
				DrawingItem diaryItem = gameItem as DrawingItem;
				if (diaryItem == null)
				{
					Log.Error("Diary",
							  "Problem casting item " + gameItem.Name + " of type " +
							  gameItem.ItemType.ToString() + " to DrawingItem");
					return "";
				}

				return diaryItem.GetColorImageResource();
			}
			if (gameItem.ItemType == ItemType.FindableDrawing)
			{
				FindableDrawingItem diaryItem = gameItem as FindableDrawingItem;
				if (diaryItem == null)
				{
					Log.Error("Diary",
							  "Problem casting item " + gameItem.Name + " of type " +
							  gameItem.ItemType.ToString() + " to FindableDrawingItem");
					return "";
				}

				return diaryItem.GetUpCloseImageResource();
			}

			Log.Error("PageRule",
					  "Was expecting to get drawing image from item " + gameItem.Name +
					  " but was unable to cast it");
			return "";
		}
   	}

	public abstract class DiaryBook : PageRule
	{
		public abstract bool ShouldBeShown();
		[JsonProperty] public int Chapter { get; protected set; }
		public static void FillOutDiaryFields(int chapter, ref DiaryBook diaryBook)
		{
			diaryBook.Chapter = chapter;
		}

		/// <summary>
		/// A missing inventory rule logs and gives false, so the page is treated as not owned
		/// rather than throwing.
		/// </summary>
		protected bool HasGameItemInInventory(string gameItemName, string inventoryName = "PlayerInventory")
		{
			if (!MyChildRules.Contains<GameInventory>(inventoryName))
			{
				Log.Error("Invalid inventory name \"" + inventoryName + "\" when checking if inventory contains gameitem");
				return false;
			}

			return MyChildRules.Get<GameInventory>(inventoryName, false).HaveItem(gameItemName);
		}
	}
	public class DiaryChapter : DiaryBook

	{
		public override int Priority
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// Compares only by Priority, so pages of equal priority, such as quad photos and dual
		/// drawings (both 2), compare as equal and Index plays no part. Ascending order puts the
		/// chapter page (1) before photo and drawing pages (2) and the summary (3).
		/// </summary>
		public override int CompareTo(PageRule other)
		{
			return Priority.CompareTo(other.Priority);
		}

		public override List<LocaliseableText> GetTextsForLocalising()
		{
			List<LocaliseableText> localiseableTexts = new List<LocaliseableText>();

			// A single entry keyed by "ChapterText" and the rule's Name, carrying the chapter
			// text.
			localiseableTexts.Add(LocaliseableText.Create("ChapterText", Name, ChapterText, 70));

			return localiseableTexts;
		}
		
		[JsonProperty] public string ChapterText { get; private set; }
		/// <summary>
		/// Sets only the text; Name, Background and Index are filled by FillOutPageFields, and
		/// Chapter by FillOutDiaryFields.
		/// </summary>
		public static DiaryChapter Create(string chapterText)
		{
			var diaryChapter = new DiaryChapter();
			diaryChapter.ChapterText = chapterText;
			return diaryChapter;
		}

		public override bool ShouldBeShown()
		{
			return true;
		}
	}

	public class DiarySummary : DiaryBook
	{
		public override int Priority
		{
			get
			{
				return 3;
			}
		}

		public override int CompareTo(PageRule other)
		{
			return Priority.CompareTo(other.Priority);
		}

		/// <summary>
		/// This name differs from GetTextsForLocalising; the override below returns this list for
		/// calls through PageRule.
		/// </summary>
		public List<LocaliseableText> GeTextsForLocalising()
		{
			List<LocaliseableText> localiseableTexts = new List<LocaliseableText>();

			localiseableTexts.Add(LocaliseableText.Create("SummaryText", Name, SummaryText, 120));
			return localiseableTexts;
		}

		/// <summary>
		/// Routes calls made through PageRule to the differently named method, so both return the
		/// single SummaryText entry.
		/// </summary>
		public override List<LocaliseableText> GetTextsForLocalising()
		{
			return GeTextsForLocalising();
		}

		[JsonProperty] public string SummaryText { get; private set; }
		public static DiarySummary Create(string summaryText)
		{
			var diarySummary = new DiarySummary();
			diarySummary.SummaryText = summaryText;
			return diarySummary;
		}

		public override bool ShouldBeShown()
		{
			return true;
		}
	}

	public class DiaryQuadPhotos : DiaryBook
	{
		public override int Priority
		{
			get
			{
				return 2;
			}
		}

		public override int CompareTo(PageRule other)
		{
			return Priority.CompareTo(other.Priority);
		}

		[JsonProperty] public string PhotoItem1 { get; private set; }
		[JsonProperty] public string PhotoItem2 { get; private set; }
		[JsonProperty] public string PhotoItem3 { get; private set; }
		[JsonProperty] public string PhotoItem4 { get; private set; }

		protected override void OnPostProcess()
		{
			base.OnPostProcess();

			// Each name is replaced by its validated form, so an unknown or non-photo item becomes
			// an empty string after post-processing, and ShouldBeShown then checks that empty
			// name.
			PhotoItem1 = GetValidatedGameItemName(this, PhotoItem1,
												  new List<ItemType>()
													  {ItemType.Photo});
			PhotoItem2 = GetValidatedGameItemName(this, PhotoItem2,
												  new List<ItemType>()
													  {ItemType.Photo});
			PhotoItem3 = GetValidatedGameItemName(this, PhotoItem3,
												  new List<ItemType>()
													  {ItemType.Photo});
			PhotoItem4 = GetValidatedGameItemName(this, PhotoItem4,
												  new List<ItemType>()
													  {ItemType.Photo});
		}

		public static DiaryQuadPhotos Create(string photoItem1, string photoItem2, string photoItem3, string photoItem4)
		{
			var diaryQuadPhotos = new DiaryQuadPhotos();
			diaryQuadPhotos.PhotoItem1 = photoItem1;
			diaryQuadPhotos.PhotoItem2 = photoItem2;
			diaryQuadPhotos.PhotoItem3 = photoItem3;
			diaryQuadPhotos.PhotoItem4 = photoItem4;
			return diaryQuadPhotos;
		}

		public override bool ShouldBeShown()
		{
			// Shown when any one of the four photos is in PlayerInventory; the checks stop at the
			// first hit.
			return HasGameItemInInventory(PhotoItem1,"PlayerInventory")
				   || HasGameItemInInventory(PhotoItem2,"PlayerInventory")
				   || HasGameItemInInventory(PhotoItem3,"PlayerInventory")
				   || HasGameItemInInventory(PhotoItem4,"PlayerInventory");
		}
    }
	
	public class DiaryDualDrawings : DiaryBook
	{
		public override int Priority
		{
			get
			{
				return 2;
			}
		}

		public override int CompareTo(PageRule other)
		{
			return Priority.CompareTo(other.Priority);
		}

		[JsonProperty] public string DrawingItem1 { get; private set; }
		[JsonProperty] public string DrawingItem2 { get; private set; }

		public static DiaryDualDrawings Create(string drawingItem1, string drawingItem2)
		{
			var diaryDualDrawings = new DiaryDualDrawings();
			diaryDualDrawings.DrawingItem1 = drawingItem1;
			diaryDualDrawings.DrawingItem2 = drawingItem2;
			return diaryDualDrawings;
		}
		
		protected override void OnPostProcess()
		{
			base.OnPostProcess();

			// Accepts both Drawing and FindableDrawing items, the two types
			// GetResourcesFromDrawing can return an image for.
			DrawingItem1 = GetValidatedGameItemName(this, DrawingItem1,
			                                      new List<ItemType>()
				                                      {ItemType.Drawing, ItemType.FindableDrawing});
			DrawingItem2 = GetValidatedGameItemName(this, DrawingItem2,
			                                      new List<ItemType>()
				                                      {ItemType.Drawing, ItemType.FindableDrawing});
		}

		public override bool ShouldBeShown()
		{
			// Shown when either drawing is in PlayerInventory, after the names have passed the
			// validation above.
			return HasGameItemInInventory(DrawingItem1,"PlayerInventory")
			       || HasGameItemInInventory(DrawingItem2,"PlayerInventory");
		}

    }

}
