/*
 * Inspector-configured handler that exposes two particle commands, "ParticleSystem/Emit" and
 * "ParticleSystem/Play", built over one shared particle system. The serialized fields are read
 * once, when the command list is created. Afterwards only the particle system can be swapped,
 * through ForceReplaceCurrentParticleSystem, which pushes the new system into every particle
 * command already in CommandList. ReplaceParticleColor sets color overrides on the
 * UIParticleSystem component of whichever system is current.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;
using UnityEngine.UI.Extensions;

namespace Lantaro.MyChild.Model
{
    public class ParticlesCommand : AbstractCommandHandler
    {
        /// <summary>
        /// ParticleSystem emits at the system, GameObject emits at _gameobjectSpawnLocation, and
        /// MousePosition emits at the cursor; Play ignores the choice.
        /// </summary>
        public enum ParticleTarget
        {
            ParticleSystem,
            GameObject,
            MousePosition
        }

        [Tooltip("The gameobject used by GameObject Commands (Uses the current GameObject unless specified)")] [SerializeField]
        private ParticleSystem _particleSystem;

        private UIParticleSystem _uiParticleSystem;

        [Tooltip("Where the particles will be spawned")] [SerializeField]
        private ParticleTarget _particleTarget;

        [Tooltip("If \"GameObject\" selected as option above, what object to get position from")] [SerializeField]
        private GameObject _gameobjectSpawnLocation;

        [Tooltip("How many particles should be emitted (if relevant)")] [SerializeField]
        private int _emitNumber;

        [Tooltip("Will base emit number from Particle system instead")] [SerializeField]
        private bool _emitBasedOnParticleSystem;

        /// <summary>
        /// Both commands receive the values these fields hold at this moment; later inspector
        /// edits, except a swap of the particle system, do not reach them.
        /// </summary>
        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            var commandList = base.CreateCommandList();

            var particleSystem = _particleSystem;
            commandList.Add("ParticleSystem/Emit",
                new EmitParticlesCommand(particleSystem, _particleTarget, _gameobjectSpawnLocation, _emitNumber,
                    _emitBasedOnParticleSystem));
            commandList.Add("ParticleSystem/Play",
                new PlayParticlesCommand(particleSystem, _particleTarget, _gameobjectSpawnLocation));

            return commandList;
        }

        /// <summary>
        /// Updates the field and every AbstractParticlesCommand in CommandList, so both the built
        /// commands and a later ReplaceParticleColor use the new system.
        /// </summary>
        public void ForceReplaceCurrentParticleSystem(ParticleSystem newParticleSystem)
        {
            _particleSystem = newParticleSystem;
            foreach (var command in CommandList)
            {
                if (command.Value is AbstractParticlesCommand)
                {
                    (command.Value as AbstractParticlesCommand).RefreshParticleSystem(newParticleSystem);
                }
            }
        }

        /// <summary>
        /// Looks the component up again on each call, so it follows a system swapped in earlier;
        /// when the component is missing it logs and changes nothing.
        /// </summary>
        public void ReplaceParticleColor(AbstractParticleColors particleColors)
        {
            _uiParticleSystem = _particleSystem.gameObject.GetComponent<UIParticleSystem>();
            if (_uiParticleSystem == null)
            {
                Log.Error("GameItem",
                    $"Unable to replace particle colors since there's no UIParticleSystem script found on particle system {_particleSystem.name}");
                return;
            }

            _uiParticleSystem.overrideColors = particleColors;
        }
    }
}
