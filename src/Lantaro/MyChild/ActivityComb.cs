using Lantaro.MyChild.Model;
using UnityEngine.UI;
using PRIBEVAN;
using Lantaro;
using Lantaro.MyChild;
using UnityEngine;
using PRIBEVAN.GameTime;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Activity: Allows to comb the hair of the player
    /// </summary>
    public class ActivityComb : ManagedBehaviour
    {
        /// <summary>
        /// Action that toggles between available hairstyles
        /// </summary>
        public void CombHair()
        {
            var styles = GameRules.GetAs<GameItem, HairStyleItem>(true);
            string currentStyle = GlobalProperties.Get<string>("LastHairStyleEquipped", null);

            // A missing or unknown current style gives -1, so the cycle starts at the first style.
            int index = styles.FindIndex(t => t.Name == currentStyle);

            // Get next one, or reset if had reached the end
            index = (index + 1) % styles.Count;

            // Inventory is fetched once and used by both item checks below.
            GameInventory inventory = GameRules.Get<GameInventory>("PlayerInventory", false);

            // Ignore 4th hair cut if player does not have associated glasses or if event is over
            if (styles[index].Name == "HairVariety4")
            {
                // Each check skips only one step, so the two special styles are checked in this
                // order: style 4 then style 5.
                if (!inventory.HaveItem("Glasses") || Singleton<GameTimeService>.Instance.Day > 328)
                {
                    index = (index + 1) % styles.Count;
                }
            }

            // Ignore 5th hair cut if player does not have associated hat or if event is over
            if (styles[index].Name == "HairVariety5")
            {
                if (!inventory.HaveItem("PaperHat") || Singleton<GameTimeService>.Instance.Day > 328)
                {
                    index = (index + 1) % styles.Count;
                }
            }


            HairStyleItem style = styles[index];
            // Saved by name, so the next call continues the cycle from this style.
            GlobalProperties.Set("LastHairStyleEquipped", style.Name, true);

            style.Equip();



            TAStatsHairStylistAchievement.instance.SetHairStyle(style);

        }
    }
}
