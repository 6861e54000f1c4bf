/*
 * Command that restarts a particle system from the beginning, reactivating its GameObject first if
 * needed.
 */
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    /////////////
    //  Play  //
    ////////////
    public class PlayParticlesCommand : AbstractParticlesCommand
    {
        public PlayParticlesCommand(ParticleSystem target, ParticlesCommand.ParticleTarget particleTarget, GameObject targetSpawnObject) : 
            base(target, particleTarget, targetSpawnObject)
        { }

        protected override void RunInternal()
        {
            if (!_targetSystem.gameObject.activeSelf)
            {
                _targetSystem.gameObject.SetActive(true);
            }
            
            // Stopping before playing makes an already running system start its cycle over instead
            // of carrying on.
            _targetSystem.Stop();
            _targetSystem.Play();
        }
    }
}
