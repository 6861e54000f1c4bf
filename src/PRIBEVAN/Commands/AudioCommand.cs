using Audio;
using UnityEngine;

namespace PRIBEVAN.Commands
{
    /// <summary>
    /// Plays its audio event when run, then runs its own commands.
    /// </summary>
    public class AudioCommand : AbstractCommandHandler
    {
        [SerializeField, AudioEvent]
        private string _audioEvent;

        protected override void RunInternal()
        {
            AudioManager.Controller.PlayAudioEvent(_audioEvent);
            base.RunInternal();
        }
    }
}
