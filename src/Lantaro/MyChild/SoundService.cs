/*
 * Drives ambient and event sounds from global property changes and exposes music and effects
 * volume control. After a game loads it starts the living room ambience and subscribes to period
 * of day, place, outside accessibility and sleeping changes; from then on it swaps the ambience
 * loop per place and time of day, plays leaving and sleeping effects, and plays window sounds.
 * _previousAmbientSound is the shared state that lets the old loop be stopped before a new one
 * starts. PreGameReset stops everything, unsubscribes and clears that state before the next load.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Fabric;
using PRIBEVAN.GameTime;
using Lantaro.MyChild;
using UnityEngine;
using Audio;
using UnityEngine.Audio;
using PRIBEVAN;
using UnityEngine.Assertions;
using Component = Fabric.Component;
using Debug = UnityEngine.Debug;

namespace Lantaro.MyChild
{
    public class SoundService : Service<SoundService>
    {
        #region Fields

        /// <summary>
        /// Starts as the living room so it agrees with the ambience OnGameLoaded starts;
        /// overwritten from the Place property once listeners are registered.
        /// </summary>
        private string _place = Places.LivingRoom;
        /// <summary>
        /// Name of the ambience event currently playing, or null or empty when none is; compared
        /// with the newly chosen event so an unchanged loop is not restarted.
        /// </summary>
        private string _previousAmbientSound;

        private string _currentOutsideSound;
        private string _previousOutsideSound;
        private string _previousPlace;

        /// <summary>
        /// Inspector-set event names, played when the outside navigation becomes accessible or
        /// inaccessible.
        /// </summary>
        [SerializeField, AudioEvent]
        private string _audioCloseWindow;
        [SerializeField, AudioEvent]
        private string _audioOpenWindow;
        private bool _hasLoadedAudioComponents = false;

        /// <summary>
        /// Fabric components found by name; either may stay null if FabricManager did not exist
        /// yet, in which case the volume setters retry the lookup.
        /// </summary>
        private Component _musicComponent;
        private Component _sfxComponent;

        /// <summary>
        /// PlayerPrefs keys for the two volumes; a missing key loads as 1.
        /// </summary>
        private const string PlayerPrefs_Name_Music = "MCL_Music_Volume";
        private const string PlayerPrefs_Name_SFX = "MCL_SFX_Volume";

        /// <summary>
        /// Navigation rules fetched on the first ambience lookup and reused afterwards; fetched
        /// again only while null or empty.
        /// </summary>
        private List<Navigation> _navigations;

        #endregion


        protected override void OnStart()
        {
            base.OnStart();

            // The lookup can fail here when FabricManager has not been created yet; SetMusicVolume
            // and SetSFXVolume retry it while their component is still null.
            _hasLoadedAudioComponents = TryGetAndAssignAudioComponents();
        }

        public override void PreGameReset()
        {
            base.PreGameReset();

            // Stops every Fabric event, including the ambience loop and any sleeping sound, before
            // the handlers are removed.
            AudioManager.GetController<FabricAudioController>().StopAll();

            // Mirrors the four registrations in OnGameLoaded; both lists must stay in step when a
            // listener is added.
            GlobalProperties.Deregister(global::GameProperties.PeriodOfDay, OnPeriodUpdated);
            GlobalProperties.Deregister(global::GameProperties.Place, OnPlaceChanged);
            GlobalProperties.Deregister("Navigation/Outside/IsAccessible", OnWindowChanged);
            GlobalProperties.Deregister("IsSleeping", OnSleepingChanged);

            // Cleared so the next ambience update has nothing to stop and starts its chosen loop.
            _previousAmbientSound = string.Empty;
        }

        protected override void OnGameLoaded()
        {
            // The living room loop is started and recorded first; if the loaded place maps to a
            // different event, the call at the end stops it and starts that one, and if it maps to
            // the same event nothing restarts.
            AudioManager.Controller.PlayAudioEvent("Ambience/LivingRoom");
            _previousAmbientSound = "Ambience/LivingRoom";

            GlobalProperties.Register(global::GameProperties.PeriodOfDay, OnPeriodUpdated);
            GlobalProperties.Register(global::GameProperties.Place, OnPlaceChanged);
            GlobalProperties.Register("Navigation/Outside/IsAccessible", OnWindowChanged);
            GlobalProperties.Register("IsSleeping", OnSleepingChanged);

            // Read after registering so the ambience choice below uses the loaded place instead of
            // the living room default.
            _place = GlobalProperties.Get<string>(global::GameProperties.Place);

            PlayTimeSpecificAmbientSoundForCurrentPlace();
        }

        private void OnSleepingChanged(GameProperty isSleeping)
        {
            // Only falling asleep is handled here; the sleeping loop is stopped when the place
            // changes away from the bed, not when this turns false.
            if (isSleeping.Get<bool>())
            {
                HandleCurrentRoomSound();
            }
        }

        #region Get and assign audio components
        private bool TryGetAndAssignAudioComponents()
        {
            // Returns false and leaves both fields unchanged when FabricManager.Instance does not
            // exist yet.
            if (FabricManager.Instance == null)
            {
                return false;
            }

            _musicComponent = FabricManager.Instance.GetComponentByName("Fabric_Music");
            _sfxComponent = FabricManager.Instance.GetComponentByName("Fabric_SFX");

            // True only when both lookups found a component; a single failed lookup still leaves
            // the other one assigned.
            return _musicComponent && _sfxComponent;
        }
        #endregion

        #region Mixer Volumes
        public void LoadVolumePreferences()
        {
            SetMusicVolume(AppSettings.GetPlayerPref(PlayerPrefs_Name_Music, 1f));
            SetSFXVolume(AppSettings.GetPlayerPref(PlayerPrefs_Name_SFX, 1f));
        }

        public void SaveVolumeToPreferences()
        {
            // GetMusicVolume returns 1 when its component is missing, so saving in that state
            // stores 1 for that channel whatever was saved before.
            AppSettings.SetPlayerPref(PlayerPrefs_Name_Music, GetMusicVolume());
            AppSettings.SetPlayerPref(PlayerPrefs_Name_SFX, GetSFXVolume());
            AppSettings.Save();
        }

        public void SetMusicVolume(float volume)
        {
            // Retries for calls made before OnStart found the components; if the retry fails too,
            // SetComponentVolume drops the value.
            if (_musicComponent == null)
            {
                TryGetAndAssignAudioComponents();
            }

            SetComponentVolume(_musicComponent, volume);
        }

        public float GetMusicVolume()
        {
            return GetComponentVolume(_musicComponent);
        }

        public void SetSFXVolume(float volume)
        {
            if (_sfxComponent == null)
            {
                TryGetAndAssignAudioComponents();
            }

            SetComponentVolume(_sfxComponent, volume);
        }

        public float GetSFXVolume()
        {
            return GetComponentVolume(_sfxComponent);
        }

        private void SetComponentVolume(Component component, float volume)
        {
            if (component == null)
            {
                return;
            }

            component.Volume = volume;
        }

        private float GetComponentVolume(Component component)
        {
            if (component == null)
            {
                // A missing component reports full volume, matching the default used when loading
                // prefs.
                return 1f;
            }

            return component.Volume;
        }
        #endregion

        #region Sound Handling

        private void OnPeriodUpdated(GameProperty periodOfDay)
        {
            // An unchanged result returns early, so only period switches that change the chosen
            // event restart the loop.
            PlayTimeSpecificAmbientSoundForCurrentPlace();
        }

        private void OnWindowChanged(GameProperty navigationOutsideAccessible)
        {
            // True plays the open-window event and false the close-window one; nothing is stopped
            // in either case.
            if (navigationOutsideAccessible.Get<bool>())
            {
                AudioManager.Controller.PlayAudioEvent(_audioOpenWindow);
            }
            else
            {
                AudioManager.Controller.PlayAudioEvent(_audioCloseWindow);
            }
        }

        public void OnPlaceChanged(GameProperty place)
        {
            // The previous place must be saved before _place is overwritten, because
            // HandleExitFromSound reads it to pick the leaving effect.
            _previousPlace = _place;
            _place = place.Get<string>();

            HandleExitFromSound();
            HandleCurrentRoomSound();

            // Order is leaving effect for the old place, then the sleeping effect for the new
            // place, then the ambience swap.
            PlayTimeSpecificAmbientSoundForCurrentPlace();
        }

        private void PlayTimeSpecificAmbientSoundForCurrentPlace()
        {
            // find navigation
            if (_navigations.IsNullOrEmpty())
            {
                _navigations = GameRules.GetAs<INavigation, Navigation>();
            }

            string newAmbientSound = null;
            // Only the first navigation whose SceneName equals the place, ignoring case, is used;
            // if none matches, newAmbientSound stays null and the current loop is stopped with
            // nothing started.
            foreach (var navigation in _navigations)
            {
                if (!navigation.SceneName.Equals(_place, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                newAmbientSound = navigation.AmbientSound;

                var periodOfDay = GlobalProperties.Get<TimeOfDayPeriod>(GameProperties.PeriodOfDay, TimeOfDayPeriod.Undefined);
                var eveningSoundPresent = string.IsNullOrEmpty(navigation.AmbientSoundEvening) == false;
                    
                // The evening override applies only when the navigation defines a non-empty
                // evening sound; for example, in the evening with AmbientSoundEvening empty, the
                // regular AmbientSound keeps playing.
                if (periodOfDay == TimeOfDayPeriod.Evening && eveningSoundPresent)
                {
                    newAmbientSound = navigation.AmbientSoundEvening;
                }

                break;
            }

            // Equal names mean that loop is already playing, so it is left running rather than
            // restarted.
            if (_previousAmbientSound == newAmbientSound)
            {
                return;
            }

            if (!string.IsNullOrEmpty(_previousAmbientSound))
            {
                AudioManager.Controller.StopAudioEvent(_previousAmbientSound);
            }

            if (!string.IsNullOrEmpty(newAmbientSound))
            {
                AudioManager.Controller.PlayAudioEvent(newAmbientSound);
            }

            // Recorded even when null, so a later place with a sound starts it without trying to
            // stop anything first.
            _previousAmbientSound = newAmbientSound;
        }

        private void HandleCurrentRoomSound()
        {
            var isSleeping = GlobalProperties.Get("IsSleeping", false);

            // Plays only when the current place is the bed and IsSleeping is already true; reached
            // both from place changes and from IsSleeping turning true.
            if (_place == Places.BedroomBed && isSleeping)
            {
                AudioManager.Controller.PlayAudioEvent("SFX/Sleeping");
            }
        }

        private void HandleExitFromSound()
        {
            // Picks a one-shot effect for the place just left, while leaving the bed stops the
            // sleeping loop instead; places not listed make no sound.
            switch (_previousPlace)
            {
                case global::Places.KitchenTable:
                    AudioManager.Controller.PlayAudioEvent("SFX/ChairStand");
                    return;

                case global::Places.BedroomCloset:
                    AudioManager.Controller.PlayAudioEvent("SFX/BedroomCupboardClosing");
                    return;

                case global::Places.BathroomTub:
                    AudioManager.Controller.PlayAudioEvent("SFX/GetOutBath");
                    return;

                case global::Places.BedroomBed:
                    AudioManager.Controller.StopAudioEvent("SFX/Sleeping");
                    return;

            }
        }

        #endregion
    }
}
