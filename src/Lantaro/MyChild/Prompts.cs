/*
 * Lists prompt identifiers as string constants whose values match their names, grouped by shared
 * prefixes: crafting entries ending in _Enter, feeding prompts paired as Before and After for each
 * animal, pine cone finding split by season, skipping stone outcomes and WhenNo refusals. Like
 * Labels, the class is the type argument of its own ConstantsLoader base, and being const, each
 * value is inlined into the code that uses it.
 */
using Partner;

namespace Lantaro.MyChild
{

    public class Prompts : ConstantsLoader<Prompts>
    {
        public const string AngryTickled = "AngryTickled";
        public const string AteFood = "AteFood";
        public const string BoughtBackpack = "BoughtBackpack";
        public const string BoughtFlag = "BoughtFlag";
        /// <summary>
        /// The seven newspaper crafting entries and the four pine cone ones below follow one
        /// pattern, Crafting plus material plus object plus _Enter, with each value spelled the
        /// same as its identifier.
        /// </summary>
        public const string CraftingNewspaperPaperBoat_Enter = "CraftingNewspaperPaperBoat_Enter";
        public const string CraftingNewspaperPaperBowl_Enter = "CraftingNewspaperPaperBowl_Enter";
        public const string CraftingNewspaperPaperChain_Enter = "CraftingNewspaperPaperChain_Enter";
        public const string CraftingNewspaperPaperHat_Enter = "CraftingNewspaperPaperHat_Enter";
        public const string CraftingNewspaperPaperPlane_Enter = "CraftingNewspaperPaperPlane_Enter";
        public const string CraftingNewspaperPaperPuppets_Enter = "CraftingNewspaperPaperPuppets_Enter";
        public const string CraftingNewspaperPaperSword_Enter = "CraftingNewspaperPaperSword_Enter";
        public const string CraftingPineConeBear_Enter = "CraftingPineConeBear_Enter";
        public const string CraftingPineConeBird_Enter = "CraftingPineConeBird_Enter";
        public const string CraftingPineConeDeer_Enter = "CraftingPineConeDeer_Enter";
        public const string CraftingPineConeHedgehog_Enter = "CraftingPineConeHedgehog_Enter";
        public const string DrawingInBedroom = "DrawingInBedroom";
        public const string DueDocuments = "DueDocuments";
        /// <summary>
        /// Feeding prompts come in After and Before blocks for the same five animals, Deer, Ducks,
        /// Fox, Heron and Squirrel, so this block lines up one to one with the Before block below.
        /// </summary>
        public const string FeedingAfterDeer = "FeedingAfterDeer";
        public const string FeedingAfterDucks = "FeedingAfterDucks";
        public const string FeedingAfterFox = "FeedingAfterFox";
        public const string FeedingAfterHeron = "FeedingAfterHeron";
        public const string FeedingAfterSquirrel = "FeedingAfterSquirrel";
        public const string FeedingBeforeDeer = "FeedingBeforeDeer";
        public const string FeedingBeforeDucks = "FeedingBeforeDucks";
        public const string FeedingBeforeFox = "FeedingBeforeFox";
        public const string FeedingBeforeHeron = "FeedingBeforeHeron";
        public const string FeedingBeforeSquirrel = "FeedingBeforeSquirrel";
        /// <summary>
        /// One pine cone finding prompt per season, listed in alphabetical rather than calendar
        /// order: Autumn, Spring, Summer, Winter.
        /// </summary>
        public const string FindingPineConeAutumn = "FindingPineConeAutumn";
        public const string FindingPineConeSpring = "FindingPineConeSpring";
        public const string FindingPineConeSummer = "FindingPineConeSummer";
        public const string FindingPineConeWinter = "FindingPineConeWinter";
        public const string FishingAtLake = "FishingAtLake";
        public const string FixedBackpack = "FixedBackpack";
        public const string FixedBooks = "FixedBooks";
        public const string FixedClothingItem = "FixedClothingItem";
        public const string ForagingPineNeedles = "ForagingPineNeedles";
        public const string LyingInBed = "LyingInBed";
        public const string MadeBoat = "MadeBoat";
        public const string MadeFishingRod = "MadeFishingRod";
        public const string MadeFox = "MadeFox";
        public const string MadeScarf = "MadeScarf";
        public const string MadeSnowman = "MadeSnowman";
        public const string PickFood = "PickFood";
        public const string PickingFlowers = "PickingFlowers";
        public const string PlayedWithBoat = "PlayedWithBoat";
        public const string SickInBed = "SickInBed";
        public const string SickInBedroom = "SickInBedroom";
        /// <summary>
        /// Three skipping stone outcomes share one prefix and differ only in their suffix:
        /// HighScore, Plop and Regular.
        /// </summary>
        public const string SkippingStoneHighScore = "SkippingStoneHighScore";
        public const string SkippingStonePlop = "SkippingStonePlop";
        public const string SkippingStoneRegular = "SkippingStoneRegular";
        public const string StudyingInBedroom = "StudyingInBedroom";
        /// <summary>
        /// The swing prompts share a Swing prefix; only the crafting step carries the _Enter suffix
        /// used by the other crafting entries.
        /// </summary>
        public const string SwingCraftingSwing_Enter = "SwingCraftingSwing_Enter";
        public const string SwingFindingMaterials = "SwingFindingMaterials";
        public const string SwingSwingingOnSwing = "SwingSwingingOnSwing";
        public const string ThrowingLeaves = "ThrowingLeaves";
        public const string Tickled = "Tickled";
        public const string TiedToTree = "TiedToTree";
        /// <summary>
        /// The WhenNo and WhenNot entries sit together alphabetically and each ends with the action
        /// being turned down: eating, playing ball, bathing and tickling.
        /// </summary>
        public const string WhenNoEat = "WhenNoEat";
        public const string WhenNoPlayBall = "WhenNoPlayBall";
        public const string WhenNotWantToBathe = "WhenNotWantToBathe";
        public const string WhenTickleNo = "WhenTickleNo";
        public const string WoodenBoatForest = "WoodenBoatForest";
    }
}
