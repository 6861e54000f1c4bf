/*
 * Provides a "GameObject/ResetToStartPosition" command that moves a target object back to a stored
 * position. OnStart records the target's world position when that command is the configured run
 * command. CreateCommandList then passes the stored position to the reset command.
 */
using System.Collections.Generic;
using PRIBEVAN.Commands;
using UnityEngine;
using PRIBEVAN;

namespace Lantaro.MyChild.Model
{
    public class GameObjectPositionCommand : AbstractCommandHandler
    {
        [Header("Command Params")]
        [Tooltip("The gameobject used by GameObject Commands (Uses the current GameObject unless specified)")]
        [SerializeField]
        private GameObject _gameObject;


        /// <summary>
        /// Set in the inspector, but replaced by the target's position at start when the run
        /// command is the reset command.
        /// </summary>
        [SerializeField]
        private Vector3 _position;

        protected override void OnStart()
        {
            base.OnStart();

            if (_runCommand == "GameObject/ResetToStartPosition")
            {
                // This uses the same fallback to the current GameObject as the command list below.
                _position = (_gameObject != null ? _gameObject : gameObject).transform.position;
            }
        }

        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            Dictionary<string, ICommand> dict = base.CreateCommandList();
            GameObject gameObject = _gameObject != null ? _gameObject : base.gameObject;

            // Vector3 is a struct, so the command receives the value _position holds when the list
            // is built, not later changes.
            dict.Add("GameObject/ResetToStartPosition", new ResetGameObjectPositionCommand(gameObject, _position));

            return dict;
        }
        
    }
}
