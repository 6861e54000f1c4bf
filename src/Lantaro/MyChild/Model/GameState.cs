/*
 * Save-data container for crafting progress, item acquisition times, nested inventory counts and
 * unlocked page rule names. All collections start empty.
 */
using System.Collections.Generic;
using Partner;
using Newtonsoft.Json;

namespace Lantaro.MyChild.Model
{
	public class GameState : ISaveData
	{
		public Dictionary<string, int> CraftingItemProgress = new Dictionary<string, int>();

		public Dictionary<string, SortableGameItemData> SortableItemsAcquiredTime = new Dictionary<string, SortableGameItemData>();
		/// <summary>
		/// Outer key groups inventories, and the inner dictionary maps item keys to counts.
		/// </summary>
		public Dictionary<string, Dictionary<string, int>> InventoryItems = new Dictionary<string, Dictionary<string, int>>();

		public List<string> UnlockedPageRules = new List<string>();

		/// <summary>
		/// Each access creates a new empty state, so callers never share one instance.
		/// </summary>
		public static GameState Default { get { return new GameState(); } }

		public GameState()
		{ }
	}
}
