/*
 * Shows or hides a target object, or this object when no target is set, depending on whether a
 * usable autosave exists. The check runs every frame and also after the scene loader reports a
 * finished autosave. The first time an autosave is found, it is loaded and deserialized to confirm
 * that its first rule entry has definitions. A save that fails that test is copied under another
 * name and the autosave is deleted.
 */
using System;
using System.Linq;
using PRIBEVAN;
using Partner;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class HideIfNoGames : ManagedBehaviour
    {
        /// <summary>
        /// Set once validation has been tried, whatever the outcome. After that, the target is
        /// shown whenever an autosave exists, with no further loading. Awake resets it, so a
        /// serialized true has no effect.
        /// </summary>
        [SerializeField] private bool _hasValdiatedAutoSave = false;

        private SceneLoader _sceneLoader;

        [SerializeField] private GameObject _target;

        public GameObject Target => _target == null ? gameObject : _target;

        protected override void OnAwake()
        {
            base.OnAwake();
            _hasValdiatedAutoSave = false;
        }

        protected override void OnStart()
        {
            base.OnStart();
            _sceneLoader = Game.Find<SceneLoader>();
            if (_sceneLoader != null)
            {
                // The callback is registered only when a SceneLoader is found; otherwise the
                // per-frame check alone keeps the state up to date.
                _sceneLoader.RegisterForPostAutoSaveEvent(OnAutosaveCompleted);
            }
        }

        private void OnAutosaveCompleted()
        {
            SetStateBasedOnSavegameStatus();
        }

        private void Update()
        {
            SetStateBasedOnSavegameStatus();
        }

        private void SetStateBasedOnSavegameStatus()
        {
            // Without an autosave the target is hidden and no further check is made.
            if (!SaveManifest.HasSave("AutoSave", SaveEntryType.AUTOSAVE))
            {
                Target.SetActive(false);
                return;
            }
            
            if (!_hasValdiatedAutoSave && !ValidateSave())
            {
                Target.SetActive(false);
            }
            else
            {
                Target.SetActive(true);
            }
        }

        private bool ValidateSave()
        {
            try
            {
                if (SaveManifest.LoadSave("AutoSave", SaveEntryType.AUTOSAVE, out string saveData))
                {
                    var save = SaveUtil.Deserialize<LebensbornSaveFile>(saveData);
                    
                    // An empty rule collection makes First throw, and the catch turns that into
                    // false.
                    var firstRule = save.Rules.First();
                    if (firstRule.Value.HasDefinitions)
                    {
                        return true;
                    }
                    
                    Log.ErrorOnce("Saves", "AutoSave does not hae any rule definitions so it cannot be loaded");
                    RemoveInvalidSave(saveData);
                    return false;

                }

                // A save that is listed but fails to load counts as invalid and is not removed.
                return false;
            }
            catch (Exception e)
            {
                Log.Error("Saves", "Irretrievable " + typeof(LebensbornSaveFile).Name + " of name AutoSave. Exception thrown was: " + e.Message + "\n" + e.StackTrace);
                return false;
            }
            finally
            {
                _hasValdiatedAutoSave = true;
            }
        }
        
        private void RemoveInvalidSave(string saveData)
        {
            var invalidSaveName = "MyChildLebensborn_LastInvalidSave";
            SaveManifest.AddSave(invalidSaveName, SaveEntryType.AUTOSAVE, saveData, false);
            SaveManifest.DeleteSave("AutoSave", SaveEntryType.AUTOSAVE, true);
        }
    }
}
