/*
 * Holds a flat set of string label constants, each one's value spelled exactly like its own name,
 * so code can refer to labels through compile-checked identifiers instead of literal strings; the
 * class passes itself as the type argument of its ConstantsLoader base.
 */
using Partner;

namespace Lantaro.MyChild
{

    public class Labels : ConstantsLoader<Labels>
    {
        /// <summary>
        /// Constants are kept in alphabetical order, and because they are const their values are
        /// inlined into calling code at compile time, so changing a value here takes effect
        /// elsewhere only after that code is rebuilt.
        /// </summary>
        public const string AnyActivity = "AnyActivity";
        public const string AnyWorkroom = "AnyWorkroom";
        public const string Bad = "Bad";
        public const string Bake = "Bake";
        public const string BerriesCakeIngredient = "BerriesCakeIngredient";
        public const string BullyBuff = "BullyBuff";
        public const string Cleaning = "Cleaning";
        public const string Collected = "Collected";
        public const string Crafted = "Crafted";
        public const string Daily = "Daily";
        public const string Fancy = "Fancy";
        public const string Fish = "Fish";
        public const string FoodBuff = "FoodBuff";
        public const string FunBuff = "FunBuff";
        public const string Good = "Good";
        public const string HubRoom = "HubRoom";
        public const string Ingredient = "Ingredient";
        public const string InsideRoom = "InsideRoom";
        public const string LeaveRoom = "LeaveRoom";
        public const string MakeChildHappy = "MakeChildHappy";
        public const string MushroomSoupIngredient = "MushroomSoupIngredient";
        public const string Neutral = "Neutral";
        public const string Normal = "Normal";
        public const string Play = "Play";
        public const string PlayerBuff = "PlayerBuff";
        public const string PutOnBandage = "PutOnBandage";
        public const string Read = "Read";
        public const string Sink = "Sink";
        public const string StateBuff = "StateBuff";
        public const string SubKitchen = "SubKitchen";
        public const string Support = "Support";
        public const string Sweet = "Sweet";
        public const string Workroom = "Workroom";
        public const string Xmas = "Xmas";
    }
}
