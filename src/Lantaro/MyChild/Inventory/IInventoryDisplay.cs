/*
 * Navigation contract: Next and Previous step through the items, and ResetIndex resets the
 * position they move.
 */
using PRIBEVAN;
using Model;
using PRIBEVAN.Storage;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;
using PRIBEVAN.GameTime;
using PRIBEVAN.Events;
using UnityEngine.UI;

namespace Lantaro.MyChild.Inventory
{
    // For cycling through inventory items.
    public interface IInventoryDisplay
    {
        void Next();
        void Previous();
        void ResetIndex();
    }
}
