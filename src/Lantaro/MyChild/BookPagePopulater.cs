/*
 * Fills one book page's text fields and image containers from a PageRule. PopulatePage looks up a
 * filler method by the rule's runtime type name in a map built on awake. It sets text direction
 * for the current language, runs the filler, then hides any image container still lacking a
 * sprite. Each filler casts the rule to its own page type, writes localised strings into the title
 * and text fields, and loads sprites for named game items. Diary pages show only items held in the
 * player inventory; historical pages show their items regardless.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
	public class BookPagePopulater : ManagedBehaviour
	{
		/// <summary>
		/// Slots are assigned per page prefab and a prefab may leave some empty; each filler
		/// assumes the fields its own page type writes to are assigned.
		/// </summary>
		[SerializeField]
		private TextMeshProUGUI _titleField1 = null;

		[SerializeField]
		private TextMeshProUGUI _titleField2 = null;

		[SerializeField]
		private TextMeshProUGUI _textField1 = null;

		[SerializeField]
		private TextMeshProUGUI _textField2 = null;

		[SerializeField]
		private Image _background = null;

		[SerializeField]
		private Image _imageContainer1 = null;

		[SerializeField]
		private Image _imageContainer2 = null;

		[SerializeField]
		private Image _imageContainer3 = null;

		[SerializeField]
		private Image _imageContainer4 = null;

		/// <summary>
		/// Every filler takes the base PageRule and performs its own cast, so all of them fit one
		/// map.
		/// </summary>
		private delegate void PopulatePageFunc(PageRule pageToPopulateFrom);


		/// <summary>
		/// Keys are short type names, so only a rule whose exact runtime type name is listed here
		/// finds a filler; a subclass under another name finds none.
		/// </summary>
		private Dictionary<string, PopulatePageFunc> _populatePageDelegates;

		protected override void OnAwake()
		{
			base.OnAwake();

			// Built here rather than at declaration, so PopulatePage depends on this component's
			// awake step having run first.
			this._populatePageDelegates = new Dictionary<string, PopulatePageFunc>()
			{
				//Diary
				{ typeof(DiaryChapter).Name,			    PopulateDiaryChapter },
				{ typeof(DiarySummary).Name,			    PopulateDiarySummary },
				{ typeof(DiaryQuadPhotos).Name,			    PopulateDiaryQuadPhotos },
				{ typeof(DiaryDualDrawings).Name,		    PopulateDiaryDualDrawings },
				{ typeof(DiaryMonoDrawing).Name,		    PopulateDiaryMonoDrawing },
				{ typeof(DiaryPhotoDrawingMix).Name,	    PopulateDiaryPhotoDrawingMix },

				//Historical
				{ typeof(HistoricalChapter).Name,           PopulateHistoricalChapter },
				{ typeof(HistoricalLayout1).Name,           PopulateHistoricalLayout1 },
				{ typeof(HistoricalLayout2).Name,           PopulateHistoricalLayout2 },
				{ typeof(HistoricalLayout3).Name,           PopulateHistoricalLayout3 },
				{ typeof(HistoricalLayout4).Name,           PopulateHistoricalLayout4 },
				{ typeof(HistoricalLayout5).Name,           PopulateHistoricalLayout5 }
			};
		}



		public void PopulatePage(PageRule pageToPopulateFrom)
		{
			// Example: a DiarySummary rule yields "DiarySummary", which selects
			// PopulateDiarySummary.
			string typeName = pageToPopulateFrom.GetType().Name;
			// An unlisted type logs and returns before anything on the page changes, including
			// text direction and image visibility.
			if(!this._populatePageDelegates.ContainsKey(typeName))
			{
				Log.Error("Unable to populate page " + pageToPopulateFrom.Name + " as it can't find delegate method corresponding to type " + typeName);
				return;
			}

			// Direction is set before filling because it depends only on the language, not on the
			// page content.
			this.CheckArabicLanguage();

			this._populatePageDelegates[typeName](pageToPopulateFrom);

			// Runs after the filler so the enabled flags reflect the sprites it has just loaded.
			this.SetSpriteStateByContent();
		}

		//Set the text to Right to Left text if the Arabic Language is selected
		private void CheckArabicLanguage()
		{
			//Check if current language is Arabic
			if (LocalisationService.GetLanguage().Equals("Arabic", StringComparison.InvariantCultureIgnoreCase) == true)
			{
				//Set the textfields to Right To Left
				if (this._titleField1 != null)
				{
					// The language test ignores case, so any casing of "Arabic" turns on
					// right-to-left; the text field in each pair is set under the title's null
					// check, so titles and texts are expected to be assigned together.
					this._titleField1.isRightToLeftText = true;
					this._textField1.isRightToLeftText = true;
				}

				if (this._titleField2 != null)
				{
					this._titleField2.isRightToLeftText = true;
					this._textField2.isRightToLeftText = true;
				}
			}
			else
			{
				//All other languages are Left to Right
				if (this._titleField1 != null)
				{
					// Every other language explicitly resets to left-to-right, so a flag set by an
					// earlier population does not carry over.
					this._titleField1.isRightToLeftText = false;
					this._textField1.isRightToLeftText = false;
				}

				if (this._titleField2 != null)
				{
					this._titleField2.isRightToLeftText = false;
					this._textField2.isRightToLeftText = false;
				}
			}
		}

		//Sets the images active boolean to whether or not the sprite is null
		private void SetSpriteStateByContent()
		{
			// Example: on a dual-drawing page, containers 3 and 4, if the prefab has them, keep no
			// sprite and are disabled; container 2 is also hidden if its drawing was not owned and
			// it had no sprite to begin with.
			if (this._imageContainer1 != null) { this._imageContainer1.enabled = this._imageContainer1.sprite != null; }
			if (this._imageContainer2 != null) { this._imageContainer2.enabled = this._imageContainer2.sprite != null; }
			if (this._imageContainer3 != null) { this._imageContainer3.enabled = this._imageContainer3.sprite != null; }
			if (this._imageContainer4 != null) { this._imageContainer4.enabled = this._imageContainer4.sprite != null; }
		}



		//**********************************************
		//Diary
		//**********************************************

		private void PopulateDiaryChapter(PageRule pageToPopulateFrom)
		{
			// The pattern variable is only assigned when the test succeeds, hence the early return
			// on failure.
			if (pageToPopulateFrom is DiaryChapter chapter == false)
			{
				Log.Error("PagePopulater", "Was unable to cast " + pageToPopulateFrom.Name + " to DiaryChapter");
				return;
			}

			// The stored text is passed with the rule's name and a field key to the localisation
			// lookup, whose result replaces the title.
			this._titleField1.text = GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(chapter.ChapterText, pageToPopulateFrom.Name, "SummaryText");
		}


		private void PopulateDiarySummary(PageRule pageToPopulateFrom)
		{
			if (pageToPopulateFrom is DiarySummary summary == false)
			{
				Log.Error("PagePopulater", "Was unable to cast " + pageToPopulateFrom.Name + " to DiarySummary");
				return;
			}

			this._textField1.text = GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(summary.SummaryText, pageToPopulateFrom.Name, "SummaryText");
		}


		/// <summary>
		/// With the inventory check on, an empty or null name or an unowned item returns before the
		/// sprite is touched, leaving whatever the prefab already shows. Photos supply their
		/// resource path directly; both drawing kinds go through PageRule.GetResourcesFromDrawing;
		/// any other item type logs and stops.
		/// </summary>
		private void PopulateImageByGameItem(Image image, string gameItemName, bool mustHaveInInventory = true)
		{
			if (mustHaveInInventory == true)
			{
				GameInventory inventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");
				if (String.IsNullOrEmpty(gameItemName) || (!inventory.HaveItem(gameItemName))) { return; }
			}

			var item = GameRules<MyChildRules>.Get<GameItem>(gameItemName);
			string resourceName = "";

			if (item is PhotoItem) { resourceName = item.GetResource(); }
			else if ((item is DrawingItem) || (item is FindableDrawingItem)) { resourceName = PageRule.GetResourcesFromDrawing(item); }
			else { Log.Error("Trying to find resource to invalid gameitem to be shown in book. Looking for item of type " + item.ItemType.ToString()); return; }

			// Resources.Load gives null for a missing path, in which case SetSpriteStateByContent
			// later disables this image.
			image.sprite = Resources.Load<Sprite>(resourceName);
		}


		private void PopulateDiaryQuadPhotos(PageRule pageToPopulateFrom)
		{
			if (pageToPopulateFrom is DiaryQuadPhotos quadPage == false)
			{
				Log.Error("PagePopulater", "Was unable to cast " + pageToPopulateFrom.Name + " to DiaryQuadPhotos");
				return;
			}

			// Each photo goes to its own container in order; unowned ones leave their container
			// unchanged.
			this.PopulateImageByGameItem(this._imageContainer1, quadPage.PhotoItem1);
			this.PopulateImageByGameItem(this._imageContainer2, quadPage.PhotoItem2);
			this.PopulateImageByGameItem(this._imageContainer3, quadPage.PhotoItem3);
			this.PopulateImageByGameItem(this._imageContainer4, quadPage.PhotoItem4);
		}


		private void PopulateDiaryDualDrawings(PageRule pageToPopulateFrom)
		{
			if (pageToPopulateFrom is DiaryDualDrawings dualDrawing == false)
			{
				Log.Error("PagePopulater", "Was unable to cast " + pageToPopulateFrom.Name + " to DiaryDualDrawings");
				return;
			}

			// Same as the quad page, but only the first two containers are filled.
			this.PopulateImageByGameItem(this._imageContainer1, dualDrawing.DrawingItem1);
			this.PopulateImageByGameItem(this._imageContainer2, dualDrawing.DrawingItem2);
		}

		private void PopulateDiaryMonoDrawing(PageRule pageToPopulateFrom)
		{
			if (pageToPopulateFrom is DiaryMonoDrawing monoDrawing == false)
			{
				Log.Error("PagePopulater", "Was unable to cast " + pageToPopulateFrom.Name + " to DiaryDualDrawings");
				return;
			}

			// A single drawing filling only the first container.
			this.PopulateImageByGameItem(this._imageContainer1, monoDrawing.DrawingItem);
		}


		private void PopulateDiaryPhotoDrawingMix(PageRule pageToPopulateFrom)
		{
			if (pageToPopulateFrom is DiaryPhotoDrawingMix photoDrawing == false)
			{
				Log.Error("PagePopulater", "Was unable to cast " + pageToPopulateFrom.Name + " to DiaryPhotoDrawingMix");
				return;
			}

			// Two photos fill containers 1 and 2 and the drawing fills container 3; container 4 is
			// not written.
			this.PopulateImageByGameItem(this._imageContainer1, photoDrawing.PhotoItem1);
			this.PopulateImageByGameItem(this._imageContainer2, photoDrawing.PhotoItem2);
			this.PopulateImageByGameItem(this._imageContainer3, photoDrawing.DrawingItem1);
		}



		//**********************************************
		//Historical
		//**********************************************

		private void PopulateHistoricalChapter(PageRule pageToPopulateFrom)
		{
			if (pageToPopulateFrom is HistoricalChapter chapter == false)
			{
				Log.Error("PagePopulater", "Was unable to cast " + pageToPopulateFrom.Name + " to HistoricalChapter");
				return;
			}

			// Chapter pages set only the title; every image container without a sprite is hidden
			// afterwards.
			this._titleField1.text = GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(chapter.ChapterTitle, pageToPopulateFrom.Name, "ChapterTitle");
		}


		private void PopulateHistoricalLayout1(PageRule pageToPopulateFrom)
		{
			if (pageToPopulateFrom is HistoricalLayout1 layout == false)
			{
				Log.Error("PagePopulater", "Was unable to cast " + pageToPopulateFrom.Name + " to HistoricalLayout1");
				return;
			}

			// Passing false shows historical pictures whether or not the player owns them.
			this.PopulateImageByGameItem(this._imageContainer1, layout.TopPicture, false);
			this.PopulateImageByGameItem(this._imageContainer2, layout.BottomRigthPicture, false);

			this._titleField1.text = GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(layout.LeftTitle, pageToPopulateFrom.Name, "LeftTitle");
			this._textField1.text = GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(layout.LeftText, pageToPopulateFrom.Name, "LeftText");
		}


		private void PopulateHistoricalLayout2(PageRule pageToPopulateFrom)
		{
			if (pageToPopulateFrom is HistoricalLayout2 layout == false)
			{
				Log.Error("PagePopulater", "Was unable to cast " + pageToPopulateFrom.Name + " to HistoricalLayout2");
				return;
			}

			this.PopulateImageByGameItem(this._imageContainer1, layout.TopPicture, false);
			this.PopulateImageByGameItem(this._imageContainer2, layout.MiddlePicture, false);

			// Only the first title and text pair is used by this layout.
			this._titleField1.text = GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(layout.MiddleTitle, pageToPopulateFrom.Name, "MiddleTitle");
			this._textField1.text = GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(layout.BottomText, pageToPopulateFrom.Name, "BottomText");
		}


		private void PopulateHistoricalLayout3(PageRule pageToPopulateFrom)
		{
			if (pageToPopulateFrom is HistoricalLayout3 layout == false)
			{
				Log.Error("PagePopulater", "Was unable to cast " + pageToPopulateFrom.Name + " to HistoricalLayout3");
				return;
			}

			this.PopulateImageByGameItem(this._imageContainer1, layout.LeftPicture, false);
            // One picture on the left, with the title and text filling the first field pair.
            this._titleField1.text = GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(layout.RightTitle, pageToPopulateFrom.Name, "RightTitle");
			this._textField1.text = GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(layout.RightText, pageToPopulateFrom.Name, "RightText");
		}


		private void PopulateHistoricalLayout4(PageRule pageToPopulateFrom)
		{
			if (pageToPopulateFrom is HistoricalLayout4 layout == false)
			{
				Log.Error("PagePopulater", "Was unable to cast " + pageToPopulateFrom.Name + " to HistoricalLayout4");
				return;
			}

			this.PopulateImageByGameItem(this._imageContainer1, layout.TopRightPicture, false);
			this.PopulateImageByGameItem(this._imageContainer2, layout.BottomLeftPicture, false);

			this._titleField1.text = GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(layout.TopLeftTitle, pageToPopulateFrom.Name, "TopLeftTitle");
			this._textField1.text = GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(layout.TopLeftText, pageToPopulateFrom.Name, "TopLeftText");
			// This is the only layout that writes the second title and text pair, so its prefab
			// must assign both of those fields.
			this._titleField2.text = GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(layout.BottomRightTitle, pageToPopulateFrom.Name, "BottomRightTitle");
			this._textField2.text = GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(layout.BottomRightText, pageToPopulateFrom.Name, "BottomRightText");

		}


		private void PopulateHistoricalLayout5(PageRule pageToPopulateFrom)
		{
			if (pageToPopulateFrom is HistoricalLayout5 layout == false)
			{
				Log.Error("PagePopulater", "Was unable to cast " + pageToPopulateFrom.Name + " to HistoricalLayout5");
				return;
			}

			// Text only: no image is loaded, so any container on this prefab that has no sprite is
			// hidden.
			this._titleField1.text = GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(layout.Title, pageToPopulateFrom.Name, "Title");
			this._textField1.text = GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(layout.Text, pageToPopulateFrom.Name, "Text");
		}
	}
}
