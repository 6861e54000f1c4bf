/*
 * Serializable rule naming an inventory, a list of item names and two integer-to-integer maps.
 * Create builds one in code with the given collections assigned by reference, and OnInitialise
 * replaces null members with empty values so readers need no null checks.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Storage;
using UnityEngine;
using Lantaro.MyChild.Model;
using Model;
using Newtonsoft.Json;

namespace Lantaro.MyChild
{
	[DataModel(typeof(GameInventory), typeof(GameItem))]
	public class GameItemStocker : AbstractRule
	{
		[JsonProperty]
		public string InventoryName { get; set; }

		[JsonProperty]
		public List<string> ItemNames { get; set; }

		[JsonProperty]
		public Dictionary<int, int> StartAndEndDates { get; set; }

		[JsonProperty]
		public Dictionary<int, int> StartAndQuantity { get; set; }

		public static GameItemStocker Create(string name, string inventoryName, List<string> itemNames, Dictionary<int, int> startAndEndDates, Dictionary<int, int> startAndQuantity)
		{
			return new GameItemStocker
			{
				Name = name,
				InventoryName = inventoryName,
				ItemNames = itemNames,
				StartAndEndDates = startAndEndDates,
				StartAndQuantity = startAndQuantity
			};
		}

		protected override void OnInitialise()
		{
			base.OnInitialise();
			if (InventoryName == null) InventoryName = "";
			if (ItemNames == null) ItemNames = new List<string>();
			if (StartAndEndDates == null) StartAndEndDates = new Dictionary<int, int>();
			if (StartAndQuantity == null) StartAndQuantity = new Dictionary<int, int>();
		}
	}
}
