/*
 * Base for the particle commands that ParticlesCommand builds. It holds the particle system, the
 * spawn mode and an optional spawn object, and RefreshParticleSystem swaps the system that later
 * runs use.
 */
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public abstract class AbstractParticlesCommand : AbstractCommand
    {
        protected ParticlesCommand.ParticleTarget _particleTarget;
        protected ParticleSystem _targetSystem;
        protected GameObject _targetSpawnObject;

        /// <summary>
        /// Passes no target to AbstractCommand; the particle system stored here is what subclasses
        /// act on.
        /// </summary>
        protected AbstractParticlesCommand(ParticleSystem target, ParticlesCommand.ParticleTarget particleTarget,
            GameObject targetSpawnObject) : base(null)
        {
            _targetSystem = target;
            _particleTarget = particleTarget;
            _targetSpawnObject = targetSpawnObject;
        }

        public void RefreshParticleSystem(ParticleSystem newParticleSystem)
        {
            _targetSystem = newParticleSystem;
        }
    }
}
