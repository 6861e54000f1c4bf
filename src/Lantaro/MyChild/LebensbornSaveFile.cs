/*
 * Saves and loads a game by writing three rule collections (framework rules, global properties and
 * game rules) together with snapshots of game state and character mood. Save stores each
 * collection's dataset definition in Rules under the collection's type name, pointed at the given
 * subdirectory. Load reads those entries back in the same order, then loads the Main scene
 * additively. A save succeeds only when all five parts succeed. Otherwise, or on any exception, a
 * remote error report lists which parts passed.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Partner;
using Lantaro.MyChild.Model;
using UnityEngine;
// ReSharper disable Unity.NoNullPropagation

namespace Lantaro.MyChild
{
    public class LebensbornSaveFile : SaveFile
    {
        public const string AutoSaveLocation = "MyChildLebensborn";
        public const string InvalidSaveLocation = "MyChildLebensborn_LastInvalidSave";
        
        public LebensbornSaveFile()
        {
        }

        /// <summary>
        /// GameState is stored under an explicit JSON key and MoodState under its property name,
        /// and both are assigned only by Save.
        /// </summary>
        [JsonProperty("GameState")] public GameState GameState { get; private set; }
        [JsonProperty] public CharacterMoodState MoodState { get; private set; }

        public override bool Load(MonoBehaviour behaviour, System.Action callback)
        {
            // Rules must hold entries under the three collection type names that SaveRuleData
            // writes, and the dictionary indexer throws on a missing key.
            GameRules<FrameworkRules>.Instance.LoadAllRules(Rules[nameof(FrameworkRules)]);
            AbstractGameProperties<GlobalProperties>.Instance.LoadAllRules(Rules[nameof(GlobalProperties)]);
            GameRules<MyChildRules>.Instance.LoadAllRules(Rules[nameof(MyChildRules)]);

            // Returns true once the coroutine starts, while the scene load and the callback follow
            // later.
            behaviour.StartCoroutine(LoadGame(callback));
            return true;
        }

        IEnumerator LoadGame(System.Action callback)
        {
            // The callback runs as soon as the scene load yields, so it can run before
            // SceneService reports IsLoaded.
            yield return SceneService.LoadScene("Main", loadMode:UnityEngine.SceneManagement.LoadSceneMode.Additive);
            callback?.Invoke();
            while (!Service<SceneService>.Instance.IsLoaded)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Builds a multi-line report with one success flag per save part, for the error logs
        /// below.
        /// </summary>
        string GetSaveStateString(bool hasSavedFramework, bool hasSavedMyChildRules, bool hasSavedGlobalProperties, bool hasGameData, bool hasMoodData)
        {
            var sb = new StringBuilder();
            sb.Append("State");
            sb.Append("\nhasSavedFramework: ");
            sb.Append(hasSavedFramework);
            sb.Append("\nhasSavedMyChildRules: ");
            sb.Append(hasSavedMyChildRules);
            sb.Append("\nhasSavedGlobalProperties: ");
            sb.Append(hasSavedGlobalProperties);
            sb.Append("\nGameManager: ");
            sb.Append(hasGameData);
            sb.Append("\nCharacterMoodMatrix: ");
            sb.Append(hasMoodData);
            return sb.ToString();
        }

        bool SaveRuleData<TCollection>(TCollection collection, string subdirectory) where TCollection : AbstractRules, IRuleManager, new()
        {
            // A null or uninitialised collection fails this part without touching Rules.
            if (collection == null || collection.Initialised == false)
            {
                Log.Error("Collection did not initialise!");
                return false;
            }

            if (!collection.TryLoadRuleCollectionDatasetDefinition<TCollection>(out var ruleProp, includeDirectories:false))
            {
                Log.Error($"Failed to get dataset def for: {typeof(TCollection).Name} dataset: {ruleProp}");
                return false;
            }

            // Rules is created on first use, and AddOrUpdate replaces any earlier definition under
            // the same type name.
            if (Rules == null) Rules = new Dictionary<string, RuleDatasetDefinition>();

            var ruleName = typeof(TCollection).Name;
            Rules.AddOrUpdate(ruleName, ruleProp);

            // The subdirectory is set on the dataset and on each inner definition, except those
            // with location None, which keep their own.
            ruleProp.Subdirectory = subdirectory;
            if (ruleProp.HasDefinitions)
            {
                foreach (var definition in ruleProp.Definitions)
                {
                    if (definition.Value.Location != StorageLocationType.None)
                    {
                        definition.Value.Subdirectory = subdirectory;
                    }
                }
            }

            return collection.SaveAllRules(ruleProp);
        }

        public override bool Save(string saveName, string subdirectory=null)
        {
            // Every flag starts false, so a part not reached before an exception shows False in
            // the report.
            bool fwSuccess = default;
            bool gameRulesSuccess = default;
            bool globalPropsSuccess = default;
            bool gameDataSuccess = default;  // GameManager
            bool moodDataSuccess = default;  // CharacterMoodMatrix
            try
            {
                // in the Save() function, all game data needs to be stored in different places:
                // Game Properties, Game Rules, Game Framework Rules
                fwSuccess = SaveRuleData(GameRules<FrameworkRules>.Instance, subdirectory);
                globalPropsSuccess = SaveRuleData(AbstractGameProperties<GlobalProperties>.Instance, subdirectory);
                gameRulesSuccess = SaveRuleData(GameRules<MyChildRules>.Instance, subdirectory);

                var gameState = new GameState();
                var characterMoodState = new CharacterMoodState();

                // Fresh state objects are filled by GameManager and CharacterMoodMatrix, and a
                // failed part stores the type's Default instead.
                gameDataSuccess = Game.Find<GameManager>().Save(gameState);
                moodDataSuccess = Game.Find<CharacterMoodMatrix>().Save(characterMoodState);
                GameState = gameDataSuccess ? gameState : GameState.Default;
                MoodState = moodDataSuccess ? characterMoodState : CharacterMoodState.Default;

                // All five parts must succeed. If only mood fails, Save returns false and the
                // report shows every flag True except CharacterMoodMatrix.
                if ((fwSuccess && gameRulesSuccess && globalPropsSuccess && gameDataSuccess && moodDataSuccess) == true) return true;


                Log.Remote(Log.RemoteMessageType.Error, $"Save failed: {saveName}\n{GetSaveStateString(fwSuccess, gameRulesSuccess, globalPropsSuccess, gameDataSuccess, moodDataSuccess)}");
                return false;
            }
            catch (System.Exception e)
            {
                // Any exception, whether from Game.Find or from a collection save, produces the
                // same report with the message and stack added, and Save returns false.
                Log.Remote(Log.RemoteMessageType.Error, $"Save failed: {saveName}\n{GetSaveStateString(fwSuccess, gameRulesSuccess, globalPropsSuccess, gameDataSuccess, moodDataSuccess)}\nmessage: {e.Message}\nstack:\n{e.StackTrace}");
                return false;
            }
        }
    }
}
