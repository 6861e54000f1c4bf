/*
 * Game event carrying the name of clothes to equip, settable later.
 */
using PRIBEVAN;
using PRIBEVAN.Events;
using PRIBEVAN.GameTime;
using Lantaro.MyChild.Model;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public interface IClothesEvent : IGameEvent
    {
        string ClothesToEquip { get; set; }
    }
}
