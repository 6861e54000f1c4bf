/*
 * Creates book page objects from prefabs under Resources, choosing the prefab by the page rule's
 * type name. Content pages then have their BookPagePopulater filled with the rule. SpawnPage takes
 * a rule, or a rule name it resolves through the game rules. It updates the favourite button for
 * single-drawing diary pages, then instantiates and populates the page. SpawnLeftPage only
 * instantiates the prefab for a book type name, without populating it.
 */
using PRIBEVAN;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lantaro.MyChild
{
	public class BookPageSpawner : ManagedBehaviour
	{
		[SerializeField]
		private FavoriteImageHandler _favoriteImageHandler;

		public BookPageSpawner()
		{
			// Filled in the constructor, so the map exists before any lifecycle callback. Book
			// types map to left-page prefabs; content types mirror the populater's map, and a type
			// listed here but not there spawns a page that only logs an error.
			this.PrefabsToSpawn = new Dictionary<string, string>()
			{
				//Diary
				{ typeof(DiaryBook).Name,       "Prefabs/Pages/DiaryLeftPage" },
				{ typeof(DiaryChapter).Name,	"Prefabs/Pages/DiaryChapter" },
				{typeof(DiarySummary).Name,		"Prefabs/Pages/DiarySummary" },
				{typeof(DiaryQuadPhotos).Name,	"Prefabs/Pages/DiaryQuadPhotos" },
				{typeof(DiaryDualDrawings).Name,"Prefabs/Pages/DiaryDualDrawings" },
				{typeof(DiaryMonoDrawing).Name,	"Prefabs/Pages/DiaryMonoDrawing" },
				{typeof(DiaryPhotoDrawingMix).Name, "Prefabs/Pages/DiaryPhotoDrawingMix" },

				//Historical
				{typeof(HistoricalBook).Name,   "Prefabs/Pages/HistoricalLeftPage" },
				{typeof(HistoricalChapter).Name,"Prefabs/Pages/HistoricalChapter" },
                {typeof(HistoricalLayout1).Name,"Prefabs/Pages/HistoricalLayout1" },
				{typeof(HistoricalLayout2).Name,"Prefabs/Pages/HistoricalLayout2" },
				{typeof(HistoricalLayout3).Name,"Prefabs/Pages/HistoricalLayout3" },
				{typeof(HistoricalLayout4).Name,"Prefabs/Pages/HistoricalLayout4" },
				{typeof(HistoricalLayout5).Name,"Prefabs/Pages/HistoricalLayout5" }
			};
		}

		protected override void OnStart()
		{
			base.OnStart();

			Game.Register(this);
		}

		public Dictionary<string, string> PrefabsToSpawn;

		/// <summary>
		/// Left pages are shown exactly as the prefab defines them, since no populater is called.
		/// </summary>
		public void SpawnLeftPage(string typeName, RectTransform parent = null)
		{
			if (this.PrefabsToSpawn.ContainsKey(typeName) == false)
			{
				Log.Error("Can't find left page that corresponds with typename " + typeName);
				return;
			}


			this.InstantiatePrefab(this.PrefabsToSpawn[typeName], parent);
		}

		private GameObject InstantiatePrefab(string prefab, RectTransform parent = null)
		{
			// A missing parent falls back to this object's RectTransform.
			if (parent == null) { parent = this.RectTransform; }

			var pageToSpawn = UnityEngine.Resources.Load<GameObject>(prefab);
			var pageObject = UnityEngine.Object.Instantiate(pageToSpawn, parent != null ? parent : this.RectTransform, false) as GameObject;

			if (pageObject == null)
			{
				Log.Error("Was unable to instantiate prefab " + prefab);
				return null;
			}

			return pageObject;
		}

		/// <summary>
		/// Resolves the rule by name and spawns it under the default parent.
		/// </summary>
		public void SpawnPage(string nameOfPageRule)
		{
			PageRule pageToPopulateWith = GameRules<MyChildRules>.Get<PageRule>(nameOfPageRule);
			if (pageToPopulateWith == null)
			{
				Log.Error("Couldn't find pagerule with name " + nameOfPageRule);
				return;
			}

			this.SpawnPage(pageToPopulateWith);
		}

		public void SpawnPage(PageRule pageToPopulateWith, RectTransform parent = null)
		{
			if(this._favoriteImageHandler != null)
            {
				// This happens before the prefab lookup, so the button is updated even if spawning
				// later fails.
				if(pageToPopulateWith is DiaryMonoDrawing fullPageDrawingRecord)
                {
					this._favoriteImageHandler.UpdateFavoriteButton(fullPageDrawingRecord.DrawingItem);
				}
            }

			string typeName = pageToPopulateWith.GetType().Name;
			if (this.PrefabsToSpawn.ContainsKey(typeName) == false)
			{
				Log.Error("Unable to spawn page since bookrule " + pageToPopulateWith.Name + " of type " + typeName + " doesn't have an associated prefab");
				return;
			}

			var pageObject = this.InstantiatePrefab(this.PrefabsToSpawn[typeName], parent);
			if (pageObject == null) { return; }

			var populater = pageObject.GetComponent<BookPagePopulater>();
			if (populater == null)
			{
				Log.Error("Unable to find component of type BookPagePopulater on prefab object");
				// The instance is destroyed so that no unpopulated page stays in the book.
				UnityEngine.Object.Destroy(pageObject);
				return;
			}

			populater.PopulatePage(pageToPopulateWith);
		}
	}
}
