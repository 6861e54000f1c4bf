/*
 * Links the music and SFX sliders on the options screen to SoundService. The sliders are set from
 * the service's current volumes on start and on every enable. Slider callbacks change the live
 * volumes, and SaveVolume persists them as a separate step.
 */
using PRIBEVAN;
using Lantaro.MyChild;
using UnityEngine;

public class OptionsAudioHookup : ManagedBehaviour
{
    public SliderExtended _musicSlider;
    public SliderExtended _sfxSlider;

    protected override void OnStart()
    {
        AssignAudioSliderValues();

        base.OnStart();
    }

    private void AssignAudioSliderValues()
    {
        // Reloaded on every enable, so the sliders show the service's current values even if the
        // volumes were changed elsewhere while the panel was hidden.
        _musicSlider.SetValue(Singleton<SoundService>.Instance.GetMusicVolume(), false);
        _sfxSlider.SetValue(Singleton<SoundService>.Instance.GetSFXVolume(), false);
    }

    public void SetMusicAudio(float volume)
    {
        // Changes only the live volume. Nothing here saves it; that happens only when SaveVolume
        // is called.
        Singleton<SoundService>.Instance.SetMusicVolume(volume);
    }
    
    public void SetSFXAudio(float volume)
    {
        Singleton<SoundService>.Instance.SetSFXVolume(volume);
    }

    private void OnEnable()
    {
        AssignAudioSliderValues();
    }
    
    public void SaveVolume()
    {
        Singleton<SoundService>.Instance.SaveVolumeToPreferences();
    }
}
