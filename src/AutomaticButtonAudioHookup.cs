/*
 * Plays the configured audio event each time the sibling Button is clicked. The button is cached
 * on wake and the listener is added on start.
 */
using Audio;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// RequireComponent ensures that the GetComponent call on wake finds a Button.
/// </summary>
[RequireComponent(typeof(Button))]
public class AutomaticButtonAudioHookup : ManagedBehaviour
{
    [SerializeField, AudioEvent]
    private string _audioEvent = "SFX/ButtonClick";

    private Button _button;

    protected override void OnAwake()
    {
        _button = GetComponent<Button>();
        base.OnAwake();
    }

    protected override void OnStart()
    {
        if (_button != null)
        {
            _button.onClick.AddListener(ButtonPressed);
        }

        base.OnStart();
    }

    private void ButtonPressed()
    {
        AudioManager.Controller.PlayAudioEvent(_audioEvent);
    }
}
