/*
 * Switches the character's outfit by mapping a clothes name to a Live2D texture number. It also
 * records the choice in game properties. CanInvoke checks the name against the map, and
 * InvokeInternal sets "ActiveClothes", sets "Today/HasChangeCloths" to true and assigns the
 * texture number on the Live2D controller.
 */
using PRIBEVAN;
using PRIBEVAN.Events;

using Newtonsoft.Json;
using System.Collections.Generic;

namespace Lantaro.MyChild.Model
{
	public class ClothesEvent : GameEvent, IClothesEvent
	{
        [JsonProperty("Clothes to equip", Order = 1)]
        public string ClothesToEquip { get; set; }

        [JsonIgnore]
        private Dictionary<string, int> _clothesDictionary;
        protected override void OnInitialise()
        {
            base.OnInitialise();
            // "Undefined" is not a key in _clothesDictionary, so an event with no clothes name is
            // rejected by CanInvoke.
            if (string.IsNullOrEmpty(ClothesToEquip))
            {
                ClothesToEquip = "Undefined";
            }
        }

        public ClothesEvent()
        {
            _clothesDictionary = new Dictionary<string, int>();
            // Names map to texture numbers, e.g. "Birthday" selects Texture_No 2. Number 1 has no
            // name here.
            _clothesDictionary.Add("Normal", 0);
            _clothesDictionary.Add("Birthday", 2);
            _clothesDictionary.Add("Misc", 3);
        }

        public override bool CanInvoke()
        {
            if(_clothesDictionary.ContainsKey(ClothesToEquip))
            {
                return true;
            }
            Log.Error("Live2D", "Unable to invoke ClothesEvent due to " + ClothesToEquip +  
                                " does not exist in the dictionary");
            return false;
        }

		protected override bool InvokeInternal()
		{
            LAppModelProxy model = Singleton<Live2DManager>.Instance.Live2DController;
            GameProperties.Set<string>("ActiveClothes", ClothesToEquip, log: true);
            GameProperties.Set<bool>("Today/HasChangeCloths", true);
            // The indexer throws on a missing key, so this depends on ClothesToEquip having passed
            // the CanInvoke check.
            model.Texture_No = _clothesDictionary[ClothesToEquip];
			return base.InvokeInternal();
		}
	}
}
