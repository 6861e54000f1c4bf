/*
 * Serializable rule holding a season name, a stock refresh value, an initial stock count and item
 * names. Create builds one in code, and OnInitialise turns a null season into an empty string and
 * a null item list into an empty list.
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
	[DataModel(typeof(GameItem))]
	public class PickUpStocker : AbstractRule
	{
		[JsonProperty]
		public string Season { get; set; }

		[JsonProperty]
		public int StockRefresh { get; set; }

		[JsonProperty]
		public int InitialStockCount { get; set; }

		[JsonProperty]
		public List<string> ItemNames { get; set; }

		public static PickUpStocker Create(string name, string season, int stockRefresh, int initialStockCount, List<string> itemNames)
		{
			return new PickUpStocker
			{
				Name = name,
				Season = season,
				StockRefresh = stockRefresh,
				InitialStockCount = initialStockCount,
				ItemNames = itemNames
			};
		}

		protected override void OnInitialise()
		{
			base.OnInitialise();
			if (Season == null) Season = "";
			if (ItemNames == null) ItemNames = new List<string>();
		}
	}
}
