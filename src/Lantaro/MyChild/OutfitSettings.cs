/*
 * Outfit settings pairing condition names with per-season lists of clothing names.
 */
using System.Collections.Generic;

namespace Lantaro.MyChild
{
    public struct OutfitSettings
    {
        public List<string> Conditions;
        public Dictionary<Season, List<string>> SeasonalClothing;
    }
}
