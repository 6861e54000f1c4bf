/*
 * Plays one of three audio events set in the inspector for a ball: throw, bounce or catch. Each
 * public method passes its own serialized event name to the audio controller without any check.
 */
using Audio;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Serialization;

namespace Lantaro.MyChild
{
    public class BallAudio : ManagedBehaviour
    {
        [SerializeField, AudioEvent] private string _audioBallThrow;
        [SerializeField, AudioEvent] private string _audioBallBounce;
        [SerializeField, AudioEvent] private string _audioBallCatch;
        
        public void AudioBallThrow()
        {
            AudioManager.Controller.PlayAudioEvent(_audioBallThrow);
        }

        public void AudioBallBounce()
        {
            AudioManager.Controller.PlayAudioEvent(_audioBallBounce);
        }
        
        public void AudioBallCatch()
        {
            AudioManager.Controller.PlayAudioEvent(_audioBallCatch);
        }
    }
}
