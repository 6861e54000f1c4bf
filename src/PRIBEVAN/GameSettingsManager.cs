/*
 * Reads display settings from a JSON file in Unity's persistent data folder and applies a windowed
 * resolution in Awake. The GameSettings getter fills _loadedSettings on first use, and later calls
 * return the cached object without touching the file. A missing or empty file is replaced by
 * serialized defaults. Unreadable JSON falls back to defaults and deletes the file, so the next
 * launch writes fresh defaults.
 */
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace PRIBEVAN
{
    public class GameSettingsManager : MonoBehaviour
    {
        public string SettingsFolderPath => Application.persistentDataPath + "/";
        public string SettingsFilepath => SettingsFolderPath + nameof(GameSettings) + ".json";

        public bool IsPlatformMobile => Application.platform == RuntimePlatform.Android ||
                                        Application.platform == RuntimePlatform.IPhonePlayer;

        /// <summary>
        /// Windowed everywhere except Android and iOS.
        /// </summary>
        public bool UseWindowedOnPlatform => !IsPlatformMobile;

        /// <summary>
        /// Defaults give a portrait window 512 pixels wide and 1024 tall.
        /// </summary>
        public readonly int DefaultWidth = 512;
        public readonly int DefaultHeight = 1024;
        /// <summary>
        /// Builds a new object on each access, so callers never share or mutate a common default.
        /// </summary>
        public GameSettings DefaultGameSettings => new GameSettings(UseWindowedOnPlatform, DefaultWidth,DefaultHeight);

        private GameSettings _loadedSettings;

        public GameSettings GameSettings
        {
            get
            {
                if (_loadedSettings != null)
                {
                    return _loadedSettings;
                }

                // Creates the folder and an empty file, so the empty-content branch below then
                // writes the defaults into it.
                if (!File.Exists(SettingsFilepath))
                {
                    Directory.CreateDirectory(SettingsFolderPath);
                    File.WriteAllText(SettingsFilepath,"");
                }

                if (string.IsNullOrEmpty(File.ReadAllText(SettingsFilepath)))
                {
                    _loadedSettings = DefaultGameSettings;
                    string contents = JsonConvert.SerializeObject(_loadedSettings, Formatting.Indented);
                    File.WriteAllText(SettingsFilepath,contents);
                }
                else
                {
                    try
                    {
                        // The result is null when the file's JSON is the literal null; that case
                        // also falls back to defaults but keeps the file.
                        var resolvedSettings = JsonConvert.DeserializeObject<GameSettings>(File.ReadAllText(SettingsFilepath));
                        if (resolvedSettings != null)
                        {
                            _loadedSettings = resolvedSettings;
                        }
                        else
                        {
                            _loadedSettings = DefaultGameSettings;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        _loadedSettings = DefaultGameSettings;
                        // Only the file is removed here. This run keeps the defaults in the cache,
                        // and the next run's getter recreates the file.
                        File.Delete(SettingsFilepath);
                        Log.Error("Failed to load Game Settings: "+ex);
                    }
                }

                return _loadedSettings;
            }
        }
        
        protected void Awake()
        {
            var usedSettings = GameSettings;
            // Only windowed settings change the resolution; otherwise the screen is left as the
            // platform set it.
            if (usedSettings.Windowed)
            {
                Screen.SetResolution(usedSettings.Width,usedSettings.Height,false);
            }
        }
    }
}
