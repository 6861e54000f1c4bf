/*
 * Registers five GameObject commands (enable, disable, toggle, pool, destroy) under
 * "GameObject/..." keys. The keys are added on top of the base handler's command list, and every
 * command targets the same object.
 */
using System.Collections.Generic;
using PRIBEVAN.Commands;
using UnityEngine;
using PRIBEVAN;

namespace Lantaro.MyChild.Model
{
	public class GameObjectExtendedCommand : AbstractToggleableCommandHandler
    {
        [Header("Command Params")]
        [Tooltip("The gameobject used by GameObject Commands (Uses the current GameObject unless specified)")]
        [SerializeField]
        private GameObject _gameObject;

        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            Dictionary<string, ICommand> dict = base.CreateCommandList();
            // The local shadows the inherited gameObject property. The serialized _gameObject wins
            // when assigned; otherwise the handler's own object is used. Dictionary.Add throws if
            // the base list already holds one of these keys.
            GameObject gameObject = _gameObject != null ? _gameObject : base.gameObject;

            dict.Add("GameObject/Enable", new EnableGameObjectCommand(gameObject));
            dict.Add("GameObject/Disable", new DisableGameObjectCommand(gameObject));
            dict.Add("GameObject/Toggle", new ToggleGameObjectCommand(gameObject));
            dict.Add("GameObject/Pool", new PoolGameObjectCommand(gameObject));
            dict.Add("GameObject/Destroy", new DestroyGameObjectCommand(gameObject));

            return dict;
        }
        
    }
}
