/*
 * Adds five commands under "GameObject/..." keys to the base handler's list, all aimed at one
 * target that is picked while the list is built.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PRIBEVAN.Commands
{
    /// <summary>
    /// Commands that enable, disable, toggle, pool or destroy an object: the one set here, else
    /// this handler's own.
    /// </summary>
    public class GameObjectCommand : AbstractCommandHandler
    {
        [Header("Command Params")]
        [SerializeField]
        private GameObject _gameObject;

        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            // The base list is kept, and Add throws if it already holds any of the keys added
            // below.
            Dictionary<string, ICommand> commands = base.CreateCommandList();
            // Unity's null check also treats a destroyed object as unset, so the handler's own
            // object is used instead.
            GameObject target = _gameObject != null ? _gameObject : gameObject;
            commands.Add("GameObject/Enable", new EnableGameObjectCommand(target));
            commands.Add("GameObject/Disable", new DisableGameObjectCommand(target));
            commands.Add("GameObject/Toggle", new ToggleGameObjectCommand(target));
            commands.Add("GameObject/Pool", new PoolGameObjectCommand(target));
            commands.Add("GameObject/Destroy", new DestroyGameObjectCommand(target));
            return commands;
        }
    }
}
