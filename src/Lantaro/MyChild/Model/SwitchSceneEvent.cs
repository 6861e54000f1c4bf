/*
 * Adds a scene the same way as AddSceneEvent, then broadcasts ChangedScreen with the scene name
 * from the invoking behaviour's GameObject.
 */
using PRIBEVAN;
using PRIBEVAN.Events;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	public class SwitchSceneEvent : AddSceneEvent, ISwitchSceneEvent
	{
		protected override void OnAddedSceneReady(string scene)
		{
            base.OnAddedSceneReady(scene);
            InvokingBehaviour.gameObject.Broadcast<ChangedScreen>(scene);
        }
	}
}
