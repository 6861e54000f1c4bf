/*
 * Provides a ScriptableObject asset that holds build settings per platform. It stores a game
 * version, company and product names, an output path, and nested serializable blocks for Nintendo,
 * two Sony and two Microsoft targets, and Steam. Unity serializes these classes so they can be
 * edited in the inspector. Each block carries its own IDs and flags, and some also carry a
 * PlatformVersion and release and debug define-symbol lists. The only method with logic builds a
 * platform suffix from the Steam block's PlatformVersion.
 */
using System;
using UnityEngine;

namespace _jalbeRen.TACoreUtils.Build
{
    /// <summary>
    /// Adds an entry to Unity's asset-creation menu so this asset can be created from the editor;
    /// order 3 sets its position among those menu items.
    /// </summary>
    [CreateAssetMenu(fileName ="BuildSettings2AS", menuName ="jalvaTec/Create Build Settings", order = 3)]
    public class BuildSettings2AS : ScriptableObject
    {
        /// <summary>
        /// Three integer version parts plus free text, all edited by hand in the inspector.
        /// </summary>
        [Serializable]
        public class Version
        {
            public int m_majorVersion;
            public int m_mediorVersion;
            public int m_minorVersion;
            public string m_version_text = "";
        }

        [Serializable]
        public class PlatformVersion
        {
            public int m_platformCode;
            public int m_platformVersion;

            /// <summary>
            /// Gets the string contecanation for Platform Versioning code 
            /// </summary>
            /// <returns> ".PlatformCode.PlatformVersion" </returns>
            public string GetPlatformText()
            {
                // For example, code 2 and version 7 give ".2.7"; the leading dot is part of the
                // result.
                return "." + m_platformCode + "." + m_platformVersion;
            }
        }

        [Serializable]
        public class NintendoData
        {
           /// <summary>
           /// The flag sits beside separate west and asia region blocks, each with its own code,
           /// publisher and platform version.
           /// </summary>
           public bool m_isAsiaBuild;

           [Serializable]
           public class RegionData
           {
                public PlatformVersion platformVersion;

                public string m_code = "NINTENDO_TITLE_ID";
                public string m_publisherName = "jalvaTec Partners";
           }

            public RegionData m_west_data = new RegionData(); 
            public RegionData m_asia_data = new RegionData(); 

            public DefineSymbolsList defineSymbolsRelease = new DefineSymbolsList();
            public DefineSymbolsList defineSymbolsDebug = new DefineSymbolsList();

        }

        /// <summary>
        /// One shape is reused for four regional blocks, each with its own code, publisher,
        /// platform version and default age.
        /// </summary>
        [Serializable]
        public class SonyData
        {
            public bool m_isAsiaBuild;

            [Serializable]
            public class RegionData
            {
                public PlatformVersion platformVersion;

                public string m_code;
                public string m_publisherName = "jalvaTec Partners";
                public int m_default_age;
            }

            public RegionData m_siea_data = new RegionData();
            public RegionData m_siee_data = new RegionData();
            public RegionData m_sia_data = new RegionData();
            public RegionData m_siej_data = new RegionData();
        }

        /// <summary>
        /// One class serves both Xbox fields below. It holds the store and service IDs, manifest
        /// and events text assets, and the scene name used when reloading a user.
        /// </summary>
        [Serializable]
        public class MicrosoftData
        {
            public PlatformVersion platformVersion;

            public bool m_isReleaseBuild;
            public bool m_usingLeaderboards;

            public TextAsset m_appManifest;
            public TextAsset m_eventsFile;

            public int m_streamingInstallLaunchRange;

            public string m_productID = "";
            public string m_contentID = "";
            public string m_sandboxID = "";

            public string m_SCID = "";
            public string m_titleID = "";
            public string m_richTextPresenceID = "";
            public string m_reloadUserScene = "ReloadUser";

            public DefineSymbolsList defineSymbolsRelease = new DefineSymbolsList();
            public DefineSymbolsList defineSymbolsDebug = new DefineSymbolsList();
        }

        [Serializable]
        public class PCData
        {
            public enum PCType
            {
                Windows,
                Mac
            }

            public PCType platform;
            public bool m_dev;
            public bool m_debug;
        }

        /// <summary>
        /// Separate app ID strings are kept for the main, demo and beta builds. m_fileName defaults
        /// to "steam_appid.txt".
        /// </summary>
        [Serializable]
        public class SteamData
        {
            public enum SteamType
            {
                Windows,
                Mac,
                Linux
            }
            public SteamType platform;
            public bool m_dev;
            public bool m_debug;
            public PlatformVersion platformVersion;
            public string m_fileName = "steam_appid.txt";
            public string m_app_id = "";
            public string m_demo_app_id = "";
            public string m_beta_app_id = "";

            public DefineSymbolsList defineSymbolsRelease = new DefineSymbolsList();
            public DefineSymbolsList defineSymbolsDebug = new DefineSymbolsList();
            
        }

        [Serializable]
        public class EpicData
        {
            public enum EpicType
            {
                Windows,
                Mac
            }

            public EpicType platform;
            public bool m_dev;
            public bool m_debug;
            public PlatformVersion platformVersion;

            public DefineSymbolsList defineSymbolsRelease = new DefineSymbolsList();
            public DefineSymbolsList defineSymbolsDebug = new DefineSymbolsList();
        }

        /// <summary>
        /// Reads only the Steam block's PlatformVersion, whatever other platform data is filled in.
        /// </summary>
        public string GetPlatformText()
        {
            return m_steamData.platformVersion.GetPlatformText();
        }

        #region Region_Enums
        #endregion

        #region Region_Varaibles
        public Version m_version;

        public NintendoData m_nintendoData = new NintendoData();
        /// <summary>
        /// PS4 and PS5 share the SonyData shape, and the two Xbox fields below share MicrosoftData,
        /// but each field holds its own instance.
        /// </summary>
        public SonyData m_ps4Data = new SonyData();
        public SonyData m_ps5Data = new SonyData();
        public MicrosoftData m_xboxOneData = new MicrosoftData();
        public MicrosoftData m_xboxSeriesData = new MicrosoftData();
        public SteamData m_steamData = new SteamData();
        public string m_companyName = "Awesome Partners";
        public string m_productName = "Awesome Game";

        /// <summary>
        /// The default path is relative and climbs two directory levels.
        /// </summary>
        public string m_path = "../../builds/";

        #endregion

        #region Region_VariablesPublic
        #endregion

        #region Region_Delegates
        #endregion

        #region Region_Events
        #endregion

        #region Region_Properties
        #endregion

        #region Region_UnityMonoBehaviourFunctions
        #endregion

        #region Region_MonoBehaviourFunctions
        #endregion

        #region Region_OverrideFunctions
        #endregion

        #region Region_ClassFunctions
        #endregion
    }
}
