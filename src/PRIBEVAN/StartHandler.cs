/*
 * Registers the handler with the game, and on start calls Run and then invokes OnMessageReceived
 * if a delegate is assigned.
 */
using System;
using Audio;
using UnityEngine;
using DialogueModel;
using PRIBEVAN.Commands;

namespace PRIBEVAN
{
    public class StartHandler : AbstractHandler
    {
        public Action OnMessageReceived;
        /// <summary>
        /// Registers the handler with the game.
        /// </summary>
        protected override void OnRegister()
        {
            base.OnRegister();

            Game.Register(this, false);
        }

        protected override void OnStart()
        {
            base.OnStart();
            Run();

            // Invoking an unassigned delegate would throw a NullReferenceException.
            if (OnMessageReceived != null)
            {
                OnMessageReceived();
            }
        }
    }
}
