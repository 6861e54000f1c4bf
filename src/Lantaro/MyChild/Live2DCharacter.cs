/*
 * Data rule describing a Live2D character's assets: pose names, default animations per pose,
 * clothing texture sets, hairstyle and outfit settings, and the shared primary textures.
 * OnPreProcess replaces collections that are absent so later steps can read them. OnProcess then
 * logs an error for each mandatory entry still missing: the Default pose, the Standard clothing
 * and the Standard hairstyle.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Model;
using Newtonsoft.Json;
using UnityEngine;


namespace Lantaro.MyChild
{
    [DataModel]
    public class Live2DCharacter : AbstractRule
    {
        [JsonProperty] public Dictionary<CharacterPose, string> Poses { get; private set; }

        [JsonProperty] public Dictionary<CharacterPose, string> PosesDefaultAnimation { get; private set; }

        [JsonProperty] public Dictionary<CharacterClothing, string[]> ClothingTextures { get; private set; }

        [JsonProperty] public Dictionary<CharacterHairstyle, HairstyleSettings> HairstyleSettings { get; private set; }

        [JsonProperty] public Dictionary<string, OutfitSettings> OutfitSettings { get; private set; }
        
        /// <summary>
        /// List of material textures that will be used for all clothing,
        /// hairstyles, face, making use of texture arrays
        /// </summary>
        [JsonProperty]
        public string[] PrimaryTextures { get; private set; }
        
        

        protected override void OnPreProcess()
        {
            base.OnPreProcess();

            // Dictionaries that IsNullOrEmpty reports are swapped for empty ones here. OnProcess
            // calls ContainsKey on them and depends on this step having run first.
            if (Poses.IsNullOrEmpty())
                Poses = new Dictionary<CharacterPose, string>();

            if (ClothingTextures.IsNullOrEmpty())
                ClothingTextures = new Dictionary<CharacterClothing, string[]>();

            // A texture list that is absent becomes a zero-length array, so readers find no
            // entries instead of null.
            if (PrimaryTextures == null)
                PrimaryTextures = new string[]{};

            if (OutfitSettings.IsNullOrEmpty())
            {
                OutfitSettings = new Dictionary<string, OutfitSettings>();
                OutfitSettings settings = new OutfitSettings();

                settings.Conditions = new List<string> {"FirstCondition", "SecondCondition"};
                settings.SeasonalClothing = new Dictionary<Season, List<string>>();

                var clothing = new List<string> {"Scarf", "Jacket"};
                settings.SeasonalClothing.Add(Season.Autumn, clothing);
                settings.SeasonalClothing.Add(Season.Summer, clothing);

                OutfitSettings.Add(("Test"), settings);
            }

            // When no hairstyles are given, a Standard entry with default HairstyleSettings is
            // inserted, so the Standard check in OnProcess passes for such data.
            if (HairstyleSettings.IsNullOrEmpty())
            {
                HairstyleSettings = new Dictionary<CharacterHairstyle, HairstyleSettings>();
                HairstyleSettings.Add(CharacterHairstyle.Standard, new HairstyleSettings());
            }
        }

        protected override void OnProcess()
        {
            // Poses and clothing get no default entries, so a character that defines none of them
            // always reaches these two errors.
            if (!Poses.ContainsKey(CharacterPose.Default))
            {
                Log.Error($"Live2DCharacter {Name} is missing default character pose. This is mandatory");
            }

            if (!ClothingTextures.ContainsKey(CharacterClothing.Standard))
            {
                Log.Error($"Live2DCharacter {Name} is missing standard character clothing. This is mandatory");
            }

            if (!HairstyleSettings.ContainsKey(CharacterHairstyle.Standard))
            {
                Log.Error($"Live2DCharacter {Name} is missing standard character hairstyle. This is mandatory");
            }
        }

        protected override void OnPostProcess()
        {
            base.OnPostProcess();
        }
    }
}
