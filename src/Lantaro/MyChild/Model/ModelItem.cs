/*
 * Defines the item rule types loaded from JSON: a GameItem base with shared fields and cloning,
 * plus food, baking-ingredient and play items that add their own data. Each subclass shown pins
 * its ItemType in a sealed getter. Clone switches on that type to build the matching class and
 * fills it through the chain of DeepCopyValues overrides. Foods and ingredients are linked after
 * loading: each food registers its name in its ingredient's Creates list, which Baked later turns
 * into new inventory items. Eating and baking write their effects into GlobalProperties and update
 * achievement stats.
 */
using System;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Model;
using Partner;
using Newtonsoft.Json;
using Lantaro.MyChild.Model;
using DialogueModel.TextFiles;
using System.Collections.Generic;

namespace Lantaro.MyChild.Model
{
    public class FoodItem : GameItem
    {
        [JsonProperty]
        public float Nourishment { get; private set; }
        [JsonProperty]
        public int Usages { get; private set; }
        [JsonProperty]
        public string FoodIngredient { get; private set; }
        [JsonProperty]
        public string PutDownSFX { get; private set; }
        [JsonProperty]
        public float Comfort { get; internal set; }
        [JsonProperty]
        public bool CanEatWhenFull { get; private set; }
        [JsonProperty]
        public string RemainingResource { get; private set; }
        [JsonProperty]
        public string EmptyPlateResource { get; private set; }
        [JsonProperty]
        public string DraggingResource { get; private set; }
        /// <summary>
        /// Not serialised. It turns true only when the last copy is eaten, after which both
        /// resource getters return EmptyPlateResource instead of the normal art.
        /// </summary>
        [JsonIgnore]
        public bool IsConsumed { get; private set; }

        public override string GetResource()
        {
            if (IsConsumed)
            {
                return EmptyPlateResource;
            }
            return this.Resource;
        }

        public string GetRemainingResource()
        {
            if (IsConsumed)
            {
                return EmptyPlateResource;
            }
            return RemainingResource;
        }

        /// <summary>
        /// Writes straight into an existing instance without validating or defaulting any value.
        /// </summary>
        public static void FillValues(ref FoodItem item, float nourishment, int usages, string foodIngredient, float comfort, bool canEatWhenFull, string remainingResource, string emptyResource, string draggingResource, string putDownSFX)
        {
            item.Nourishment = nourishment;
            item.Usages = usages;
            item.FoodIngredient = foodIngredient;
            item.Comfort = comfort;
            item.CanEatWhenFull = canEatWhenFull;
            item.RemainingResource = remainingResource;
            item.EmptyPlateResource = emptyResource;
            item.DraggingResource = draggingResource;
            item.PutDownSFX = putDownSFX;
        }

        protected override void DeepCopyValues(GameItem copyValuesFrom)
        {
            base.DeepCopyValues(copyValuesFrom);

            // The source must be a FoodItem, because the as-cast yields null for any other type.
            // Clone<TItem> only logs a type mismatch before calling this.
            FoodItem copy = copyValuesFrom as FoodItem;
            Nourishment = copy.Nourishment;
            Usages = copy.Usages;
            FoodIngredient = copy.FoodIngredient;
            Comfort = copy.Comfort;
            CanEatWhenFull = copy.CanEatWhenFull;
            RemainingResource = copy.RemainingResource;
            EmptyPlateResource = copy.EmptyPlateResource;
            DraggingResource = copy.DraggingResource;
            PutDownSFX = copy.PutDownSFX;
        }

        /// <summary>
        /// Applies one serving in a fixed order. Nourishment and comfort go into global properties,
        /// then diet and repeat tracking run. After that one copy leaves the inventory, the name is
        /// recorded and the AteFood prompt runs.
        /// </summary>
        public void Consume()
        {
            GlobalProperties.Add("StomachFull", Nourishment);

            // The fed stat is bumped on every meal that leaves StomachFull at 1 or more, not only
            // on the meal that first crosses it.
            if (GlobalProperties.Get<float>("StomachFull") >= 1)
            {
                _jalbeRen.TACoreUtils.Core.PersistentSingleton<_jalbeRen.TACoreUtils.Achievements.TAStatsManagerBase>.Instance.UpdateStat(_jalbeRen.TACoreUtils.Achievements.Achievements.FedYourselfAchievement, 1u);
            }

            // Comfort of 0.01 or less is not added at all.
            if (Comfort > 0.01f)
            {
                GlobalProperties.Add("Comfort", Comfort);
            }

            GlobalProperties.Set("LastFoodFancy", this.HasLabel("Fancy", StringComparison.OrdinalIgnoreCase), true);

            // Read before LastEatenFood is overwritten further down, so it still names the
            // previous meal for the repeat check.
            var lastEaten = GlobalProperties.Get<string>("LastEatenFood");

            // The bad-diet flag is set for every food except Porridge. The one other exception is
            // Cake eaten while Day is 31.
            if (Name != "Porridge")
            {
                var day = GlobalProperties.Get<int>("Day");

                if (Name != "Cake" || day != 31)
                {
                    _jalbeRen.TACoreUtils.Core.PersistentSingleton<_jalbeRen.TACoreUtils.FileUtils.TAFileUtils>.Instance.SetBool("TABadDiet", true);
                }
            }

            // Example: eating the same known item twice in a row raises RepeatFoodCount by 1. A
            // different, empty or unknown previous name resets it to 0.
            if (!string.IsNullOrEmpty(lastEaten) && GameRules<MyChildRules>.Contains<GameItem>(lastEaten) && lastEaten == Name)
            {
                GlobalProperties.Add("RepeatFoodCount", 1, true);
            }
            else
            {
                GlobalProperties.Set("RepeatFoodCount", 0, true);
            }

            // Falls back to the inventory named PlayerInventory when this instance was not given
            // one.
            if (Inventory == null)
            {
                Inventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory", false);
            }

            if (Inventory != null)
            {
                // With two or more copies, one is removed. The last copy stays as this instance,
                // marked consumed and passed to MarkForRemoval by name, so its resource getters
                // switch to the empty plate.
                if (Inventory.NumItem(this) > 1)
                {
                    Inventory.RemoveItem(this, false);
                }
                else
                {
                    IsConsumed = true;
                    Inventory.MarkForRemoval(Name);
                }
            }

            GlobalProperties.Set("LastEatenFood", Name, true);

            GameManager.Instance.TryRunPrompt("AteFood", true);
        }

        protected override void OnPostProcess()
        {
            base.OnPostProcess();

            // Registers this food as an output of its ingredient, which is how
            // FoodIngredientItem.Baked learns what to create.
            if (!string.IsNullOrEmpty(FoodIngredient))
            {
                GameRules<MyChildRules>.GetAs<GameItem, FoodIngredientItem>(FoodIngredient, true).Creates.AddOrUpdate(this.Name);
            }

            // Logs an error for Usages below 1, such as 0, but leaves the value as it is.
            Log.ErrorIf("GameItem", Usages < 1, "Item " + this.Name + " has less that 1 usages");
        }

        protected override void OnInitialise()
        {
            base.OnInitialise();

            // Null strings become empty here, so later reads of these fields never see null.
            if (this.FoodIngredient == null)
            {
                this.FoodIngredient = string.Empty;
            }

            if (this.RemainingResource == null)
            {
                this.RemainingResource = string.Empty;
            }

            if (this.EmptyPlateResource == null)
            {
                this.EmptyPlateResource = string.Empty;
            }

            if (this.DraggingResource == null)
            {
                this.DraggingResource = string.Empty;
            }

            if (this.PutDownSFX == null)
            {
                this.PutDownSFX = string.Empty;
            }
        }

        /// <summary>
        /// The getter always returns Food, while the setter writes the base property that this
        /// getter ignores. Assigning ItemType, as DeepCopyValues does, therefore cannot change it.
        /// </summary>
        public sealed override ItemType ItemType
        {
            get { return ItemType.Food; }
            protected set { base.ItemType = value; }
        }
    }

    public class FoodIngredientItem : GameItem
    {
        [JsonProperty]
        public string BakingParticles { get; private set; }
        [JsonProperty]
        public string OverrideParticleColors { get; private set; }
        /// <summary>
        /// Not read from JSON. It is filled at post-process by each FoodItem that names this
        /// ingredient.
        /// </summary>
        [JsonIgnore]
        public List<string> Creates { get; internal set; }
        [JsonProperty]
        public float Progress { get; set; }
        [JsonProperty]
        public List<string> ProgressImageResources { get; set; }

        public static void FillValues(ref FoodIngredientItem item, string bakingParticles, string overrideParticleColors, float progress, List<string> progressImageResources)
        {
            item.BakingParticles = bakingParticles;
            item.OverrideParticleColors = overrideParticleColors;
            item.Progress = progress;
            item.ProgressImageResources = progressImageResources;
        }

        protected override void DeepCopyValues(GameItem copyValuesFrom)
        {
            base.DeepCopyValues(copyValuesFrom);

            FoodIngredientItem copy = copyValuesFrom as FoodIngredientItem;
            BakingParticles = copy.BakingParticles;
            OverrideParticleColors = copy.OverrideParticleColors;
            // Creates gets its own list, while ProgressImageResources still refers to the source's
            // list, so changes to that list show in both items.
            Creates = new List<string>(copy.Creates);
            Progress = copy.Progress;
            ProgressImageResources = copy.ProgressImageResources;
        }

        protected override void OnProcess()
        {
            base.OnProcess();

            if (this.OverrideParticleColors == null)
            {
                this.OverrideParticleColors = string.Empty;
            }
        }

        protected override void OnInitialise()
        {
            base.OnInitialise();

            if (this.BakingParticles == null)
            {
                this.BakingParticles = string.Empty;
            }

            // Starts empty so food items can add to it during their post-process.
            if (this.Creates == null)
            {
                this.Creates = new List<string>();
            }

            if (this.ProgressImageResources == null)
            {
                this.ProgressImageResources = new List<string>();
            }
        }

        public sealed override ItemType ItemType
        {
            get { return ItemType.FoodIngredient; }
            protected set { base.ItemType = value; }
        }

        /// <summary>
        /// Removes one copy of this ingredient from its own inventory, which must already be set.
        /// It then adds every entry in Creates: a FoodItem gets its full Usages count, and anything
        /// else gets a count of 1. An empty Creates still removes the ingredient and still updates
        /// the baked stat.
        /// </summary>
        public void Baked()
        {
            this.Inventory.RemoveItem(this, false);

            foreach (var item in Creates)
            {
                var gameItem = GameRules<MyChildRules>.Get<GameItem>(item, false);

                if (gameItem is FoodItem)
                {
                    var food = gameItem as FoodItem;
                    this.Inventory.AddItem(food, food.Usages);
                } else
                {
                    this.Inventory.AddItem(item, 1, false);
                }

                // Set once per entry, so after the loop it holds the last name in Creates.
                GlobalProperties.Set("LastBakedFood", item, true);
                
                TAStatsRecipeBookAchievement.instance.AddRecipe(item);
            }

            _jalbeRen.TACoreUtils.Core.PersistentSingleton<_jalbeRen.TACoreUtils.Achievements.TAStatsManagerBase>.Instance.UpdateStat(_jalbeRen.TACoreUtils.Achievements.Achievements.BakedFoodAchievement, 1u);
            GlobalProperties.Set("LastBakedIngredient", this.Name, true);
        }
    }

    public class PlayItem : GameItem
    {
        [JsonProperty]
        public float Comfort { get; internal set; }

        public static void FillValues(ref PlayItem item, float comfort)
        {
            item.Comfort = comfort;
        }

        protected override void DeepCopyValues(GameItem copyValuesFrom)
        {
            base.DeepCopyValues(copyValuesFrom);

            PlayItem copy = copyValuesFrom as PlayItem;
            Comfort = copy.Comfort;
        }

        public sealed override ItemType ItemType
        {
            get { return ItemType.Play; }
            protected set { base.ItemType = value; }
        }
    }

    [DataModel]
    public class GameItem : AbstractRule, ICategory, IPriority, ILabelled, ILocaliseable
    {
        #region Attributes
        [JsonProperty]
        public string ItemNiceNameLocalisationKey { get; private set; }
        [JsonIgnore]
        public virtual ItemType ItemType { get; protected set; }
        [JsonIgnore]
        public GameInventory Inventory { get; protected set; }
        [JsonProperty]
        public int Price { get; set; }

        /// <summary>
        /// Read through GetResource, which FoodItem overrides to swap in the empty plate art.
        /// </summary>
        [JsonProperty]
        protected string Resource { get; private set; }

        public virtual string GetResource()
        {
            return Resource;
        }

        [JsonProperty("Labels")]
        protected List<string> _labels;

        [JsonProperty("AddedToInventoryPrompt")]
        protected string _addedToInventoryPrompt;

        [JsonProperty]
        public string PickupSFX { get; private set; }
        [JsonProperty]
        public string Category { get; private set; }
        [JsonProperty]
        public int Priority { get; private set; }

        /// <summary>
        /// Prompts named here are always run with false as the second TryRunPrompt argument.
        /// </summary>
        private List<string> DeniedQueuedPrompts = new List<string> { "SwingFindingMaterials" };

        /// <summary>
        /// On any Day in this list, PromptOnNewInPlayerInventory passes false as the second
        /// argument, whatever the prompt.
        /// </summary>
        private List<int> DeniedQueuedDays = new List<int>
        {
            58, 215, 216, 217, 303, 314, 317, 318, 321, 328, 329, 330, 331, 332, 333, 335
        };
        #endregion

        #region implicit implementation of Identifier
        [JsonIgnore]
        public IEnumerable<string> Labels { get { return _labels; } }
        #endregion

        #region Methods
        /// <summary>
        /// Runs the item's added-to-inventory prompt only when the item sits in the inventory named
        /// PlayerInventory and has a prompt set.
        /// </summary>
        public void PromptOnNewInPlayerInventory()
        {
            if(Inventory.Name != "PlayerInventory")
            {
                return;
            }

            if (string.IsNullOrEmpty(_addedToInventoryPrompt))
            {
                return;
            }

            var day = GlobalProperties.Get<int>("Day");

            // Example: on Day 58 the second argument is false because 58 is listed. On an unlisted
            // day, with a prompt not in DeniedQueuedPrompts, it is true.
            GameManager.Instance.TryRunPrompt(_addedToInventoryPrompt, !DeniedQueuedPrompts.Contains(_addedToInventoryPrompt) && !DeniedQueuedDays.Contains(day));
        }

        public static void FillValues(ref GameItem item, string name, string resource, List<string> labels, int price, string newlyAddedPrompt, string pickupSFX, string category, int priority, string itemNiceNameLocalisationKey)
        {
            item.Name = name;
            item.Resource = resource;
            // Labels are copied into a new list, so labels must not be null. Later changes to the
            // caller's list do not reach the item.
            item._labels = new List<string>(labels);
            item.Price = price;
            item._addedToInventoryPrompt = newlyAddedPrompt;
            item.PickupSFX = pickupSFX;
            item.Category = category;
            item.Priority = priority;
            item.ItemNiceNameLocalisationKey = itemNiceNameLocalisationKey;
        }

        /// <summary>
        /// For the subclasses shown here, each one's fixed ItemType makes the switch pick its own
        /// class. An unlisted type logs an error and returns null.
        /// </summary>
        public GameItem Clone(GameInventory newInventory = null)
        {
            switch (this.ItemType)
            {
                case ItemType.Bag:
                    return this.Clone<BagItem>(newInventory);
                case ItemType.Bath:
                    return this.Clone<BathItem>(newInventory);
                case ItemType.Bill:
                    return this.Clone<BillItem>(newInventory);
                case ItemType.Clothing:
                    return this.Clone<ClothingItem>(newInventory);
                case ItemType.Crafting:
                    return this.Clone<CraftingItem>(newInventory);
                case ItemType.Decoration:
                    return this.Clone<DecorationItem>(newInventory);
                case ItemType.Drawing:
                    return this.Clone<DrawingItem>(newInventory);
                case ItemType.Document:
                    return this.Clone<DocumentItem>(newInventory);
                case ItemType.Food:
                    return this.Clone<FoodItem>(newInventory);
                case ItemType.FoodIngredient:
                    return this.Clone<FoodIngredientItem>(newInventory);
                case ItemType.Photo:
                    return this.Clone<PhotoItem>(newInventory);
                case ItemType.Play:
                    return this.Clone<PlayItem>(newInventory);
                case ItemType.FindableDrawing:
                    return this.Clone<FindableDrawingItem>(newInventory);
                case ItemType.Hairstyle:
                    return this.Clone<HairStyleItem>(newInventory);
                case ItemType.Wearable:
                    return this.Clone<WearableItem>(newInventory);
                case ItemType.PickUpItem:
                    return this.Clone<PickUpItem>(newInventory);
                default:
                    Log.Error("Item", "Unable to clone item " + this.Name + " due to unspecified type");
                    return null;
            }
        }

        public TItem Clone<TItem>(GameInventory newInventory = null) where TItem : GameItem, new()
        {
            // A mismatch is only logged; the copy still proceeds into a new TItem.
            Log.ErrorIf("Item", this.GetType() != typeof(TItem), "Noo crazy, types are not the same");

            var clone = new TItem();

            clone.DeepCopyValues(this);

            // Without a new inventory, the clone keeps the source's Inventory, which
            // DeepCopyValues copied.
            if(newInventory != null)
            {
                clone.Inventory = newInventory;
            }

            return clone;
        }

        public virtual void MakeAvailable()
        {

        }
            
        protected virtual void DeepCopyValues(GameItem copyValuesFrom)
        {
            ItemNiceNameLocalisationKey = copyValuesFrom.ItemNiceNameLocalisationKey;
            Name = copyValuesFrom.Name;
            Inventory = copyValuesFrom.Inventory;
            ItemType = copyValuesFrom.ItemType;
            Resource = copyValuesFrom.Resource;
            PickupSFX = copyValuesFrom.PickupSFX;
            Category = copyValuesFrom.Category;
            Priority = copyValuesFrom.Priority;
            Price = copyValuesFrom.Price;
            _addedToInventoryPrompt = copyValuesFrom._addedToInventoryPrompt;
            // The labels list is shared with the source, not copied.
            _labels = copyValuesFrom._labels;
        }
        #endregion

        #region AbstractRule methods
        protected override void OnInitialise()
        {
            base.OnInitialise();
            
            // Replaces nulls so resource, category, key, pickup sound and labels are never null
            // after initialisation.
            if (Resource == null)
            {
                Resource = string.Empty;
            }

            if (Category == null)
            {
                Category = string.Empty;
            }

            if (ItemNiceNameLocalisationKey == null)
            {
                ItemNiceNameLocalisationKey = string.Empty;
            }

            if (PickupSFX == null)
            {
                PickupSFX = string.Empty;
            }

            if(_labels == null)
            {
                _labels = new List<string>();
            }
        }
        #endregion

        /// <summary>
        /// The base item offers an empty list of texts to localise.
        /// </summary>
        public virtual List<LocaliseableText> GetTextsForLocalising()
        {
            return new List<LocaliseableText>();
        }
    }
}
