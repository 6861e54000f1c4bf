/*
 * Bit flags for rooms and spots within them, one bit each, so one value can cover several places;
 * for example, Kitchen with KitchenTable is 2 + 4 = 6. No member is zero, so default(RoomLocation)
 * matches no named location.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

namespace Lantaro.MyChild
{
    [System.Flags]
    public enum RoomLocation
    {
        LivingRoom = 1 << 0,
        Kitchen = 1 << 1,
        KitchenTable = 1 << 2,
        KitchenCounter = 1 << 3,
        Bedroom = 1 << 4,
        BedroomCloset = 1 << 5,
        BedroomBed = 1 << 6,
        Bathroom = 1 << 7,
        BathroomSink = 1 << 8,
        BathroomTub = 1 << 9,
        Outside = 1 << 10,
        OutsideStore = 1 << 11,
        SchoolRoad = 1 << 12,
        Outside2 = 1 << 13,
        Lake = 1 << 14,
        Forest = 1 << 15,
        WorkRoom = 1 << 16,
        GrandparentsInside = 1 << 17,
        GrandparentsOutside = 1 << 18,
        Train = 1 << 19,
        SchoolYard = 1 << 20,
        Forest2 = 1 << 21
    }
}
