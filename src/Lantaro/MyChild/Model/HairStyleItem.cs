/*
 * Models a hairstyle the child can switch to. Equip records the name in the LastHairStyleEquipped
 * global property and changes the Live2D hairstyle. IsEquipped compares with the controller's
 * current hairstyle instead of keeping a flag, and Unequip does nothing, so a hairstyle is
 * replaced only by equipping another.
 */
using Newtonsoft.Json;

namespace Lantaro.MyChild.Model
{
    public class HairStyleItem : GameItem, IEquippableItem
    {
        public sealed override ItemType ItemType { get => ItemType.Hairstyle; protected set => base.ItemType = value; }

        [JsonProperty]
        public CharacterHairstyle Hairstyle { get; private set; }
        
        [JsonProperty]
        public string Live2DParamName { get; protected set; }
        

        /// <summary>
        /// Sets only Hairstyle; Live2DParamName keeps its current value.
        /// </summary>
        public static void FillValues(ref HairStyleItem item, CharacterHairstyle hairstyle)
        {
            item.Hairstyle = hairstyle;
        }

        protected override void DeepCopyValues(GameItem copyValuesFrom)
        {
            base.DeepCopyValues(copyValuesFrom);

            var hairStyleCopy = copyValuesFrom as HairStyleItem;
            this.Live2DParamName = hairStyleCopy.Live2DParamName;
            this.Hairstyle = hairStyleCopy.Hairstyle;
        }

        protected override void OnPreProcess()
        {
            
            base.OnPreProcess();
        }

        public void Equip()
        {
            PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Set("LastHairStyleEquipped", Name, true);
            Singleton<Live2DManager>.Instance.Live2DController.ChangeHairstyle(Hairstyle);
            
            // The FiveHairstyles stat is set to 1 whenever the item named HairVariety5 is
            // equipped; no count of styles is kept here.
            if (Name == "HairVariety5")
            {
                _jalbeRen.TACoreUtils.Core.PersistentSingleton<_jalbeRen.TACoreUtils.Achievements.TAStatsManagerBase>.Instance.SetStat(_jalbeRen.TACoreUtils.Achievements.Achievements.FiveHairstyles, 1);
            }
        }
        
        public bool IsEquipped()
        {
            return Singleton<Live2DManager>.Instance.Live2DController.CurrentHairStyle == Hairstyle;
        }

        public void Unequip()
        {
            
        }
    }
}
