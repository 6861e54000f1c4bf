/*
 * Command that emits a one-off batch of particles from a particle system, reactivating its
 * GameObject first if needed. The emit position comes from the chosen ParticleTarget, converted
 * into the system's local space. The count is either the fixed _emitNumber or, when the flag is
 * set and the system has bursts, a random count from its first burst.
 */
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    /////////////
    //  Emit  //
    ////////////
    public class EmitParticlesCommand : AbstractParticlesCommand
    {
        private int _emitNumber;
        private bool _emitBasedOnParticleSystem;

        public EmitParticlesCommand(ParticleSystem target, ParticlesCommand.ParticleTarget particleTarget,
            GameObject targetSpawnObject, int emitNumber, bool emitBasedOnParticleSystem) : base(target, particleTarget,
            targetSpawnObject)
        {
            _emitNumber = emitNumber;
            _emitBasedOnParticleSystem = emitBasedOnParticleSystem;
        }

        protected override void RunInternal()
        {
            // Activates the system's GameObject first if it is inactive, so that the Emit calls
            // below run on an active object.
            if (!_targetSystem.gameObject.activeSelf)
            {
                _targetSystem.gameObject.SetActive(true);
            }

            ParticleSystem.EmitParams emitParams = new ParticleSystem.EmitParams();
            emitParams.applyShapeToPosition = true;

            // The system's own position converted into its local space is always the origin, so
            // this mode emits at the system itself.
            if (_particleTarget == ParticlesCommand.ParticleTarget.ParticleSystem)
            {
                emitParams.position = _targetSystem.transform.InverseTransformPoint(_targetSystem.transform.position);
            }
            else if (_particleTarget == ParticlesCommand.ParticleTarget.GameObject && _targetSpawnObject != null)
            {
                emitParams.position = _targetSystem.transform.InverseTransformPoint(_targetSpawnObject.transform.position);
            }
            else if (_particleTarget == ParticlesCommand.ParticleTarget.MousePosition)
            {
                // Input.mousePosition is in screen pixels and goes through the same world-to-local
                // conversion.
                emitParams.position = _targetSystem.transform.InverseTransformPoint(Input.mousePosition);
            }

            // With the flag set, a system with no bursts still emits _emitNumber; otherwise only
            // the first burst is read.
            if (_emitBasedOnParticleSystem)
            {
                var emission = _targetSystem.emission;
                if (emission.burstCount == 0)
                {
                    _targetSystem.Emit(emitParams, _emitNumber);
                    return;
                }
                else
                {
                    ParticleSystem.Burst[] bursts = new ParticleSystem.Burst[emission.burstCount];
                    emission.GetBursts(bursts);
                    // Unity's integer Random.Range excludes its upper bound, so a burst of 2 to 5
                    // yields 2, 3 or 4 particles.
                    int burstCount = Random.Range(bursts[0].minCount, bursts[0].maxCount);
                    _targetSystem.Emit(emitParams, burstCount);
                    return;
                }
            }

            // Reached only when the flag is off, so this emits exactly _emitNumber.
            _targetSystem.Emit(emitParams, _emitNumber);
        }
    }
}
