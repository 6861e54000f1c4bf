/*
 * Typed reads and writes over PlayerPrefs: GetPlayerPref picks the getter from T, while
 * SetPlayerPref picks the setter from the runtime type of the value, so a key should be read back
 * as the type it was written as. Save writes pending changes to disk.
 */
using System;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// The player's settings kept between runs, over the engine's player prefs: ints and bools
    /// as ints, floats and strings as themselves.
    /// </summary>
    public static class AppSettings
    {
        public static bool HasPlayerKey(string key, bool logIfMissing)
        {
            bool hasKey = PlayerPrefs.HasKey(key);
            // Callers that pass false can probe optional keys without logging.
            if (!hasKey && logIfMissing)
            {
                Log.InfoRelease(Log.LogVerbosity.Normal, "Settings", "No player setting '" + key + "'");
            }
            return hasKey;
        }

        /// <summary>
        /// A missing key returns defaultValue, which is default(T) when omitted: 0, false or null.
        /// </summary>
        public static T GetPlayerPref<T>(string key, T defaultValue = default)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                return defaultValue;
            }
            object value;
            if (typeof(T) == typeof(int))
            {
                value = PlayerPrefs.GetInt(key);
            }
            else if (typeof(T) == typeof(bool))
            {
                // Any nonzero int reads as true, so an int key written as 5 reads back true as a
                // bool.
                value = PlayerPrefs.GetInt(key) != 0;
            }
            else if (typeof(T) == typeof(float))
            {
                value = PlayerPrefs.GetFloat(key);
            }
            else if (typeof(T) == typeof(string))
            {
                value = PlayerPrefs.GetString(key);
            }
            else
            {
                // This throws only for a key that exists; for a missing key an unsupported T
                // returns the default instead.
                throw new NotSupportedException("Player settings can't hold a " + typeof(T).Name);
            }
            // The boxed value is exactly a T here, so the unboxing cast succeeds.
            return (T)value;
        }

        public static void SetPlayerPref<T>(string key, T value)
        {
            // The switch uses the runtime type, and a null value matches no case, so null throws
            // even when T is string.
            switch (value)
            {
                case int intValue:
                    PlayerPrefs.SetInt(key, intValue);
                    break;
                case bool boolValue:
                    PlayerPrefs.SetInt(key, boolValue ? 1 : 0);
                    break;
                case float floatValue:
                    PlayerPrefs.SetFloat(key, floatValue);
                    break;
                case string stringValue:
                    PlayerPrefs.SetString(key, stringValue);
                    break;
                default:
                    throw new NotSupportedException("Player settings can't hold a " + typeof(T).Name);
            }
        }

        public static void DeletePlayerKey(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }
    }
}
