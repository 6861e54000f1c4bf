using Partner;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using PRIBEVAN.Storage;

namespace Lantaro.MyChild.Model
{
    // For items such as clothes, drinks/food, or other things
    // with object interaction.
    // These things can be equipped on the character.
    public interface IEquippableItem
    {
        /// <summary>
        /// Equip, Unequip and IsEquipped together track whether the item is on the character.
        /// </summary>
        void Equip();
        bool IsEquipped();
        void Unequip();
    }
}
